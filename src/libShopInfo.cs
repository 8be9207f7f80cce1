/// <summary>
/// The shop table.
/// </summary>
public class libShopInfo : BaseLib<SingleShopInfo>
{
    public SingleShopInfo getBestDiamond()
    {
        return GetBest(ShopType.SHOP_DIAMOND);
    }

    public SingleShopInfo getBestCoin()
    {
        return GetBest(ShopType.SHOP_COIN);
    }

    public SingleShopInfo getBestPower()
    {
        return GetBest(ShopType.SHOP_POWER);
    }

    /// <summary>
    /// The pack of the type that gives the most (the first of equals).
    /// </summary>
    private SingleShopInfo GetBest(ShopType type)
    {
        SingleShopInfo t_best = null;
        foreach (SingleShopInfo info in m_infoList)
        {
            if (info.m_type == type && (t_best == null || info.m_number > t_best.m_number))
            {
                t_best = info;
            }
        }
        return t_best;
    }
}
