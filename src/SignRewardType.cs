/// <summary>
/// The kind of a weekly sign-in reward.
/// </summary>
public enum SignRewardType
{
    MATERIAL,
    WEAPON,
    HERO,
    GOLD,
    DIAMOND,
    TOOL
}
