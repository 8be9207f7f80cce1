using UnityEngine;

/// <summary>
/// The WeChat share: the device's answer to a share.
/// </summary>
public class WeChat
{
    /// <summary>Shares to WeChat through the device; its answer comes to SDKManager.</summary>
    public static void Share()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            activity.Call("shareToWeChat");
        }
    }

    public static void SharedCallBack(WeChatSharedResult result)
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_isShareSuccessful = result == WeChatSharedResult.Success;
    }
}
