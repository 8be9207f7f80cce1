using System.Collections.Generic;

/// <summary>
/// A skill: its texts, its icon under Prefab/skill/ and its effects.
/// </summary>
public class SingleSkillInfo : BaseSingleInfo
{
    public SkillType m_type;
    public string m_name;
    public string m_desc;
    public string m_icon;
    public List<int> m_effects = new List<int>();
    public Attr m_element;
}
