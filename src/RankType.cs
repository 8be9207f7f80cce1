/// <summary>
/// The rankings of the cloud.
/// </summary>
public enum RankType
{
    ENDLESS
}
