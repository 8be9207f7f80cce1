/// <summary>
/// A daily mission; its reward.
/// </summary>
public class SingleDayMissionInfo : BaseSingleInfo
{
    public MissionRewardType m_rewardType;
    public int m_rewardId;
    public int m_rewardNumber;
}
