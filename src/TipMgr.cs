using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tips: a random tip text for a place in the game, and the red dots on the mode buttons.
/// </summary>
public class TipMgr : BaseAllSceneSingleton<TipMgr>
{
    public bool m_needTipForBoss;
    public bool m_needTipForLimit;
    public bool m_needTipForLucky;

    public bool m_needTipForActivity
    {
        get { return BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbActivityLib.HasRewardWaiting(); }
    }

    /// <summary>
    /// Shows the button's red dot when its tip is wanted; tip may be null.
    /// </summary>
    public void SetTipVisible(GameObject tip, ButtonType type)
    {
        if (tip == null)
        {
            return;
        }
        switch (type)
        {
            case ButtonType.bt_boss:
                tip.SetActive(m_needTipForBoss);
                break;
            case ButtonType.bt_material:
                tip.SetActive(m_needTipForLimit);
                break;
            case ButtonType.bt_lucky:
                tip.SetActive(m_needTipForLucky);
                break;
            case ButtonType.bt_activity:
                tip.SetActive(m_needTipForActivity);
                break;
            default:
                tip.SetActive(false);
                break;
        }
    }

    public string GetTipByUseRange(TipUseRange range)
    {
        List<SingleTipInfo> tips = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libTipInfo.m_infoList.FindAll(info => info.m_useRange == range);
        if (tips.Count == 0)
        {
            return string.Empty;
        }
        return tips[UnityEngine.Random.Range(0, tips.Count)].m_content;
    }
}
