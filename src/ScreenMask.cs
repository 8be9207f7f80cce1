/*
 * Blocks input with a full-screen mask and reports each tap by broadcasting "screenMaskClick" with
 * no payload.
 */
using UnityEngine;

public class ScreenMask : BaseUI
{
    /// <summary>
    /// 用于拦截交互
    /// </summary>
    public void OnClickMask()
    {
        // 点击发送消息,外界监听后自行Destroy
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("screenMaskClick", null);
    }
}
