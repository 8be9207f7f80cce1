/// <summary>
/// The battle modes.
/// </summary>
public enum BattleModel
{
    NULL,
    BATTLE_LEVEL,
    BATTLE_ENDLESS,
    BATTLE_BOSS,
    BATTLE_LIMIT,
    BATTLE_POWER
}
