using System.Collections.Generic;

/// <summary>
/// An activity: the progress of one kind (m_type) to reach, counted only for a hero and a battle
/// mode when they are set (0 and NULL: any); its rewards by type, id (none: all 0) and count.
/// </summary>
public class SingleActivityInfo : BaseSingleInfo
{
    public string m_name;
    public ActivityType m_type;
    public int m_target;
    public int m_heroId;
    public BattleModel m_model;
    public List<ActivityRewardType> m_rewardType;
    public List<int> m_rewardId;
    public List<int> m_rewardNumber;
}
