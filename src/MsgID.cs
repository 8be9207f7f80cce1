/// <summary>
/// Names of the messages sent through MSGCenter.
/// </summary>
public class MsgID
{
    public const string MapDataParsed = "MapDataParsed";
    public const string screenMaskClick = "screenMaskClick";
    public const string dbChangeByMaterial = "dbChangeByMaterial";
}
