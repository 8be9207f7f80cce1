/// <summary>
/// Why a battle ended.
/// </summary>
public enum ExitBattleReason
{
    WIN,
    FAILED,
    EXIT
}
