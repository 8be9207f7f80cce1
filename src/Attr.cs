/// <summary>
/// The elements of heroes and obstacles.
/// </summary>
public enum Attr
{
    FIRE,
    RAY,
    WATER,
    WIND
}
