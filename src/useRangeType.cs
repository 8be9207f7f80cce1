/// <summary>
/// The mode a pre-battle boost is sold for.
/// </summary>
public enum useRangeType
{
    level,
    endless
}
