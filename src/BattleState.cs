/// <summary>
/// The state of a battle: getting ready, or over once won.
/// </summary>
public enum BattleState
{
    Prepare,
    Over
}
