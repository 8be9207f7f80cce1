/// <summary>
/// The WeChat share: the device's answer to a share.
/// </summary>
public class WeChat
{
    public static void SharedCallBack(WeChatSharedResult result)
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_isShareSuccessful = result == WeChatSharedResult.Success;
    }
}
