/// <summary>
/// What a hero's unlock is paid in; none for a hero that comes another way (the call button).
/// </summary>
public enum CallCostType
{
    none,
    unlock_coin,
    unlock_diamond
}
