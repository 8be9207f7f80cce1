/// <summary>
/// The level table.
/// </summary>
public class libLevelInfo : BaseLib<SingleLevelInfo>
{
}
