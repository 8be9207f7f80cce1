using System.Collections.Generic;

/// <summary>
/// A main mission; its rewards by type, id and count.
/// </summary>
public class SingleMainMissionInfo : BaseSingleInfo
{
    public List<MissionRewardType> m_rewardTypeList;
    public List<int> m_rewardIdList;
    public List<int> m_rewardNumList;
}
