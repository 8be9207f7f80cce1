/// <summary>
/// The kind of a shop pack, and the shop panel tabs.
/// </summary>
public enum ShopType
{
    SHOP_COIN,
    SHOP_DIAMOND,
    SHOP_POWER,
    SHOP_GIFT
}
