/// <summary>
/// The kind of a mission reward.
/// </summary>
public enum MissionRewardType
{
    MATERIAL,
    WEAPON,
    HERO,
    GOLD,
    DIAMOND,
    TOOL
}
