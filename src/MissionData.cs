/// <summary>
/// Progress of a mission kind, sent with "updateMissionDB".
/// </summary>
public class MissionData
{
    public MissionType m_type;
    public int m_num;

    public MissionData()
    {
    }

    public MissionData(MissionType type, int num)
    {
        m_type = type;
        m_num = num;
    }
}
