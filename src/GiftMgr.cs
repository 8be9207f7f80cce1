using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gift purchases: opens GiftBox for a gift, hands real-money purchases to SDKManager, and passes
/// SDKManager's payment results on to the scripts that wait for PAY_RESULT_*.
/// </summary>
public class GiftMgr : BaseAllSceneSingleton<GiftMgr>
{
    private ScreenMask _mask;

    public override void Awake()
    {
        base.Awake();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("openGiftBox", HandleOpenGiftBox);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_SUCCESS", HandlePaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_FAIL", HandlePayFail);
    }

    private void HandleOpenGiftBox(object data)
    {
        SingleGiftInfo info = (SingleGiftInfo)data;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("giftBox", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, info, () =>
        {
            BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<GiftBox>("giftBox").m_info = info;
        });
    }

    public void SendBuyMsg(PayData data, ScreenMask mask = null)
    {
        _mask = mask;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_REQUEST", data);
    }

    /// <summary>
    /// The active time-limited gifts, or null when there is none.
    /// </summary>
    public List<DBSingleGift> GetActiveTimeLimitedGiftDBList()
    {
        List<DBSingleGift> list = new List<DBSingleGift>();
        foreach (SingleGiftInfo info in BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.m_infoList)
        {
            DBSingleGift db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbGiftLib.GetDBById(info.m_id);
            if (info.m_type == GiftType.TIME_LIMIT && db != null)
            {
                list.Add(db);
            }
        }
        return list.Count > 0 ? list : null;
    }

    private void HandlePaySuccess(object data)
    {
        PayData payData = (PayData)data;
        if (payData._payType == PayType.Pay_Gift)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("giftReward", int.Parse(payData._payId));
        }
        CloseMask();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_RESULT_SUCCESS", data);
    }

    private void HandlePayFail(object data)
    {
        PayData payData = (PayData)data;
        if (payData._payType == PayType.Pay_Gift)
        {
            FlyTip.Create("购买失败！");
        }
        CloseMask();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_RESULT_FAIL", data);
    }

    private void CloseMask()
    {
        if (_mask != null)
        {
            Destroy(_mask.gameObject);
        }
        _mask = null;
    }
}
