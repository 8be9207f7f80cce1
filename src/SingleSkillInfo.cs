/// <summary>
/// A skill.
/// </summary>
public class SingleSkillInfo : BaseSingleInfo
{
    public SkillType m_type;
}
