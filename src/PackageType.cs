/// <summary>
/// The build variants of the game.
/// </summary>
public enum PackageType
{
    Normal,
    ChuanQi
}
