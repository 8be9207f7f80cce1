/// <summary>
/// The tool table.
/// </summary>
public class libToolInfo : BaseLib<SingleToolInfo>
{
}
