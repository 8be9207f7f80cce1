/// <summary>
/// An effect of a skill: what it does, when it fires, its values as "key:value" pairs split by
/// commas (m_value) and its duration in seconds, -1 for none (m_time).
/// </summary>
public class SingleSkillEffectInfo : BaseSingleInfo
{
    public SkillEffectType m_type;
    public ActionEventType m_eventType;
    public string m_value;
    public float m_time = -1;
}
