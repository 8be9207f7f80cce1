/// <summary>
/// An effect of a skill; m_value holds its values as "key:value" pairs split by commas; m_time is
/// its duration, -1 for none.
/// </summary>
public class SingleSkillEffectInfo : BaseSingleInfo
{
    public string m_value;
    public float m_time = -1;
}
