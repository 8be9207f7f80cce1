using System.Collections.Generic;

/// <summary>
/// An activity; its rewards by type, id (none: all 0) and count.
/// </summary>
public class SingleActivityInfo : BaseSingleInfo
{
    public List<ActivityRewardType> m_rewardType;
    public List<int> m_rewardId;
    public List<int> m_rewardNumber;
}
