/// <summary>
/// The endless fever table.
/// </summary>
public class libFever : BaseLib<SingleFeverInfo>
{
}
