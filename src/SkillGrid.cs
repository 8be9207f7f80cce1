/*
 * Shows one skill's time bonus. The skill's first effect is read from config, and its time value
 * sets the label and the main slider. The second slider shows the next skill's value, or repeats
 * the current one when the next id is -1. The skill icon is then reloaded into an emptied
 * container.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 能力grid
/// </summary>
public class SkillGrid : MonoBehaviour
{
    public Slider m_slider;
	public Slider m_silerNext;
    public Text m_tfValue;
    public Transform m_ctIcon;
    /// <summary>
    /// 初始化grid
    /// </summary>
    /// <param name="skillId">技能id</param>
    public void InitView(int skillId, int nextSkillId)
    {
        SingleSkillInfo skillInfo = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillId);
        SingleSkillEffectInfo effectInfo = ConfigMgr.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(skillInfo.m_effects[0]);
        // Value scaled for display: a time of 3 shows "时间 +30%" and sets the slider to 0.3.
        float time = float.Parse(GameTool.GetSkillEffectValue(effectInfo, "time"));
        m_tfValue.text = "时间 +" + time * 10 + "%" ;
        m_slider.value = time / 10;

        if (nextSkillId != -1)
        {
            SingleSkillInfo nextSkillInfo = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(nextSkillId);
            SingleSkillEffectInfo nextEffectInfo = ConfigMgr.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(nextSkillInfo.m_effects[0]);
            float nextTime = float.Parse(GameTool.GetSkillEffectValue(nextEffectInfo, "time"));
            m_silerNext.value = nextTime / 10;
        }
        else
        {
            m_silerNext.value = time / 10;
        }
        GameTool.ClearParent(m_ctIcon);
        
        LoadRequest lrIcon = new LoadRequest(skillInfo.m_icon, "Prefab/skill/" + skillInfo.m_icon);
        UIMgr.GetInstance().ShowPreIcon(lrIcon, m_ctIcon);
    }
}
