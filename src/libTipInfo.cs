/// <summary>
/// The tip table.
/// </summary>
public class libTipInfo : BaseLib<SingleTipInfo>
{
}
