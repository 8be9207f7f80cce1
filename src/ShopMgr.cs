/*
 * Reacts to purchase outcomes posted on MSGCenter: Awake subscribes to the shop buy results and
 * the payment results, and the handlers show tips, credit diamonds and send analytics events. The
 * payment handlers act only when the PayType is DIAMOND. Each of them destroys the public m_goMask
 * once an outcome arrives. Every handler casts its payload directly, so a sender must pass the
 * matching type.
 */
using UnityEngine;

public class ShopMgr : BaseAllSceneSingleton<ShopMgr>
{
    public override void Awake()
    {
        base.Awake();

        MSGCenter.GetInstance().Register("shopBuySuccess",OnBuySuccess);
        MSGCenter.GetInstance().Register("shopBuyFail", OnBuyFail);

        MSGCenter.GetInstance().Register("PAY_RESULT_SUCCESS",OnPaySuccess);
        MSGCenter.GetInstance().Register("PAY_RESULT_FAIL", OnPayFail);
        MSGCenter.GetInstance().Register("PAY_RESULT_CANCEL", OnPayCancel);
    }

    private void OnBuySuccess(object data = null)
    {
        FlyTip.Create("购买成功！");
    }

    private void OnBuyFail(object data)
    {
        // The payload must be a SingleShopInfo, or the cast throws InvalidCastException; it is
        // handed to FastBuyBox.Create with the shop prefab folder.
        SingleShopInfo shopInfo = (SingleShopInfo)data;
        FastBuyBox.Create(ResURL.PREFAB_SHOP, shopInfo, "fastBuyBoxSub");
    }
      

    private void OnPaySuccess(object data)
    {
        PayData payData = (PayData)data;

        // Any other PayType returns here before the mask is touched.
        if(payData._payType != PayType.DIAMOND)
        {
            return;
        }

        // int.Parse throws FormatException on a non-numeric _payId before any branch runs; a found
        // entry credits its m_number diamonds.
        SingleShopInfo info = ConfigMgr.GetInstance().m_configParse.libShopInfo.GetInfoByID(int.Parse(payData._payId));
        if (info != null)
        {
            PlayerData.GetInstance().m_diamond += info.m_number;
            MSGCenter.GetInstance().RunListener("updateActivityDB", new ActivityData(ActivityType.CHARGE_DIAMOND, info.m_number));

            // Payments whose payName equals this literal still get their diamonds but skip these
            // analytics events and, below, the tip, sound and mission update.
            if (payData.payName.CompareTo("兑换码") != 0)
            {
                SDKManager.GetSDKManager().TDGAAddEvent("商店购买", "物品ID", "钻石", "数量", info.m_number, "类型", "购买成功");
                // Reports the bought and bonus parts, e.g. m_trueNumber 100 and m_plusNumber 20
                // give "买100赠20".
                SDKManager.GetSDKManager().TDGAAddObtainDiamondEvent("买" + info.m_trueNumber + "赠" + info.m_plusNumber,info.m_number);
            }
        }
        else if (payData._payId.CompareTo("106") == 0)
        {
            // Reached only when the table lookup returned null. Ids "106", "107" and "108" then
            // credit fixed amounts of 500, 350 and 150 diamonds; CompareTo returns 0 only for
            // equal strings.
            PlayerData.GetInstance().m_diamond += 500;
            MSGCenter.GetInstance().RunListener("updateActivityDB", new ActivityData(ActivityType.CHARGE_DIAMOND, 500));
        }
        else if(payData._payId.CompareTo("107") == 0)
        {
            PlayerData.GetInstance().m_diamond += 350;
            MSGCenter.GetInstance().RunListener("updateActivityDB", new ActivityData(ActivityType.CHARGE_DIAMOND, 350));
        }
        else if (payData._payId.CompareTo("108") == 0)
        {
            PlayerData.GetInstance().m_diamond += 150;
            MSGCenter.GetInstance().RunListener("updateActivityDB", new ActivityData(ActivityType.CHARGE_DIAMOND, 150));
        }
        else
        {
            // An unknown id credits nothing, yet execution continues to destroy the mask and,
            // unless it is a code redemption, show the success tip.
            GameLog.GLogWarning(this, "OnPaySuccess: Shop Info Load Failed! ID:" + payData._payId.ToString());
        }

        // Runs for every DIAMOND success, including code redemptions and unknown ids.
        GameObject.Destroy(m_goMask);
        
        if (payData.payName.CompareTo("兑换码") == 0)
            return;

        FlyTip.Create("购买成功！");
        // SoundManager's PLAY_EFFECT listener loads this name under Audio/.
        MSGCenter.GetInstance().RunListener("PLAY_EFFECT",new MicData(AudioDefine.ui_GetGold));
        // Only table-found purchases count toward missions; the fixed-id fallbacks update the
        // activity data but not the missions.
        if (info != null)
            MSGCenter.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.CHARGE, info.m_number));
 
    }

    private void OnPayFail(object data)
    {
        PayData payData = (PayData)data;
        if (payData._payType != PayType.DIAMOND)
        {
            return;
        }

        // Failure also ends the payment UI by removing the mask before the tip appears.
        GameObject.Destroy(m_goMask);
        FlyTip.Create("购买失败！");
    }

    private void OnPayCancel(object data)
    {
        PayData payData = (PayData)data;
        if (payData._payType != PayType.DIAMOND)
        {
            return;
        }

        // Cancel is handled like failure: the mask is removed and then a tip is shown.
        GameObject.Destroy(m_goMask);
        FlyTip.Create("购买已取消！");
    }

    /// <summary>
    /// Set by whoever opens the payment UI; every DIAMOND pay outcome destroys the object held
    /// here.
    /// </summary>
    public GameObject m_goMask { get; set; }     
}
