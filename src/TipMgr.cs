using System.Collections.Generic;

/// <summary>
/// Tips: a random tip text for a place in the game.
/// </summary>
public class TipMgr : BaseAllSceneSingleton<TipMgr>
{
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
