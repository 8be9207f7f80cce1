/// <summary>
/// What a MsgBox is about.
/// </summary>
public enum MsgType
{
    msg_normal,
    msg_buyPowerSuccessful
}
