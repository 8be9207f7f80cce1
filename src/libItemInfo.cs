/// <summary>
/// The item table.
/// </summary>
public class libItemInfo : BaseLib<SingleItemInfo>
{
}
