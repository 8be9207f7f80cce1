using System.Collections.Generic;

/// <summary>
/// Look-ups across config tables.
/// </summary>
public class TableTool
{
    /// <summary>
    /// The talent among the skills, or null.
    /// </summary>
    public static SingleSkillInfo GetSkillInfoForTanlent(List<int> skillIds)
    {
        foreach (int id in skillIds)
        {
            SingleSkillInfo t_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(id);
            if (t_info != null && t_info.m_type == SkillType.TalentSkill)
            {
                return t_info;
            }
        }
        return null;
    }
}
