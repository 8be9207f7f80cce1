/// <summary>
/// The result of a WeChat share, as the device reports it.
/// </summary>
public enum WeChatSharedResult
{
    Success,
    Fail,
    Cancel
}
