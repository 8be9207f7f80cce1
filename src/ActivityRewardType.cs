/// <summary>
/// The kind of an activity or redeem-code reward; a redeem code gives it by number.
/// </summary>
public enum ActivityRewardType
{
    MATERIAL,
    WEAPON,
    HERO,
    GOLD,
    DIAMOND,
    TOOL
}
