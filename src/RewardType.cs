/// <summary>
/// Where the rewards shown in a RewardBox come from.
/// </summary>
public enum RewardType
{
    MISSION_MAIN,
    MISSION_DAY,
    MISSION_DAY_ACTIVE,
    BOSS_MODEL,
    ACTIVITY,
    REDEEM_CODE,
    MATERIAL,
    WEAPON,
    HERO,
    GOLD,
    DIAMOND,
    TOOL
}
