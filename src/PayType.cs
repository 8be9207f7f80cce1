/// <summary>
/// What a payment buys.
/// </summary>
public enum PayType
{
    Pay_Shop,
    // ShopMgr waits for DIAMOND where the shop sends Pay_Shop: one payment kind under two names.
    DIAMOND = Pay_Shop,
    Pay_Gift,
    Pay_Battle,
    Pay_UnlockChapter
}
