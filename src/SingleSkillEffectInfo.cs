/// <summary>
/// An effect of a skill; m_value holds its values as "key:value" pairs split by commas.
/// </summary>
public class SingleSkillEffectInfo : BaseSingleInfo
{
    public string m_value;
}
