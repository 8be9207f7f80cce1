/// <summary>
/// The activity table.
/// </summary>
public class libActivityInfo : BaseLib<SingleActivityInfo>
{
}
