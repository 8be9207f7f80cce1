/// <summary>
/// A shop item bar; holds how a shop pack is paid (the numbers of SingleShopInfo.m_costType).
/// </summary>
public class BaseItemBar
{
    public enum CostType
    {
        RMB = 1,
        DIAMOND = 2,
        GOLD = 3
    }
}
