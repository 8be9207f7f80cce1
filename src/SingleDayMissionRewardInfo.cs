using System.Collections.Generic;

/// <summary>
/// A reward for daily activeness; its rewards by type, id and count.
/// </summary>
public class SingleDayMissionRewardInfo : BaseSingleInfo
{
    public List<MissionRewardType> m_rewardTypeList;
    public List<int> m_rewardIdList;
    public List<int> m_rewardNumberList;
}
