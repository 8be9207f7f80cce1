/// <summary>
/// What a price in a store is paid in.
/// </summary>
public enum costType
{
    coin,
    diamond
}
