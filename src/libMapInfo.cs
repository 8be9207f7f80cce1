/// <summary>
/// The map table.
/// </summary>
public class libMapInfo : BaseLib<SingleMapInfo>
{
}
