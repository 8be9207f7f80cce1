/// <summary>
/// The gift table.
/// </summary>
public class libGiftInfo : BaseLib<SingleGiftInfo>
{
    /// <summary>
    /// The gift the quit box offers: the time-limited one.
    /// </summary>
    public SingleGiftInfo GetQuitShowInfo()
    {
        return m_infoList.Find(info => info.m_type == GiftType.TIME_LIMIT);
    }
}
