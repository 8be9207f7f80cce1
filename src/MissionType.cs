/// <summary>
/// The kinds of mission progress.
/// </summary>
public enum MissionType
{
    LEVEL,
    ENDLESS,
    BOSS,
    LIMIT,
    GET_GOLD,
    BUY_GOLD,
    CHARGE
}
