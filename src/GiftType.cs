/// <summary>
/// The kind of a gift pack.
/// </summary>
public enum GiftType
{
    HERO,
    WEAPON,
    TIME_LIMIT
}
