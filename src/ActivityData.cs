/// <summary>
/// Progress of an activity kind, sent with "updateActivityDB".
/// </summary>
public class ActivityData
{
    public ActivityType m_type;
    public int m_value;
    public int m_heroId;
    public BattleModel m_model;

    public ActivityData(ActivityType type, int value, int heroId = 0, BattleModel model = BattleModel.NULL)
    {
        m_type = type;
        m_value = value;
        m_heroId = heroId;
        m_model = model;
    }
}
