/*
 * Messages drive everything: Awake subscribes the handlers to MSGCenter, SendBuyMsg keeps the
 * caller's mask and fires PAY_REQUEST, and the later PAY_SUCCESS or PAY_FAIL reaches
 * HandlePaySuccess or HandlePayFail. Each of those grants or reports, runs EndPay to undo one time
 * scale and drop the kept mask, then raises PAY_RESULT_SUCCESS or PAY_RESULT_FAIL. Gift and weekly
 * rewards share AddReward, and one-time gifts record their sale as the m_isSigned flag in the GIFT
 * sign table.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gift purchases: opens GiftBox for a gift, hands real-money purchases to SDKManager, grants what a
/// bought gift and a weekly sign-in day hold, and passes SDKManager's payment results on to the
/// scripts that wait for PAY_RESULT_*.
/// </summary>
public class GiftMgr : BaseAllSceneSingleton<GiftMgr>
{
    /// <summary>
    /// The mask of the purchase awaiting its answer, set by SendBuyMsg and cleared by EndPay; only
    /// one is held at a time.
    /// </summary>
    private ScreenMask _mask;

    public override void Awake()
    {
        base.Awake();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("openGiftBox", HandleOpenGiftBox);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("giftReward", HandleGiftReward);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("signedWeeklyReward", HandleSignedWeeklyReward);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_SUCCESS", HandlePaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_FAIL", HandlePayFail);
    }

    private void HandleOpenGiftBox(object data)
    {
        SingleGiftInfo info = (SingleGiftInfo)data;
        // The callback sets m_info on the GiftBox after ShowPanel, so the box gets its gift
        // through the callback as well as the panel data.
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("giftBox", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, info, () =>
        {
            BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<GiftBox>("giftBox").m_info = info;
        });
    }

    /// <summary>
    /// Grants the bought gift's contents; a gift sold once is marked bought.
    /// </summary>
    private void HandleGiftReward(object data)
    {
        // data is the gift id as a boxed int. The type, id and number lists are read by the same
        // index, so each needs at least as many items as m_rewardTypeList.
        SingleGiftInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID((int)data);
        for (int i = 0; i < info.m_rewardTypeList.Count; i++)
        {
            AddReward(info.m_rewardTypeList[i], info.m_rewardIdList[i], info.m_rewardNumList[i]);
        }
        // m_buyTime marks a gift sold once; IsOneTimeGiftSold reads this same flag back.
        if (info.m_buyTime)
        {
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, info.m_id).m_isSigned = true;
        }
    }

    private void HandleSignedWeeklyReward(object data)
    {
        SingleSignedWeeklyInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSignedWeeklyInfo.GetInfoByID((int)data);
        // The config type becomes a RewardType by its name, so its ToString must match a
        // RewardType member, or Enum.Parse throws.
        AddReward((RewardType)System.Enum.Parse(typeof(RewardType), info.m_type.ToString()), info.m_typeId, info.m_number);
    }

    internal void AddReward(RewardType type, int id, int num)
    {
        switch (type)
        {
            case RewardType.GOLD:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += num;
                break;
            case RewardType.DIAMOND:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond += num;
                break;
            case RewardType.MATERIAL:
                BaseAllSceneSingleton<PlayerData>.GetInstance().AddMaterialToDB(id, num);
                break;
            case RewardType.TOOL:
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.UpdateToolNum(id, num);
                break;
            case RewardType.HERO:
                // One hero is added whatever num is.
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.AddSingleInfo(id, 1, 0);
                break;
            default:
                // Other reward types grant nothing and only log a warning.
                GameLog.GLogWarning(this, "reward not granted: " + type);
                break;
        }
    }

    public void SendBuyMsg(PayData data, ScreenMask mask = null)
    {
        // The mask is kept before the request goes out so that EndPay can remove it when the
        // answer comes.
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
        // An empty result comes back as null, not as an empty list, so callers must check for
        // null; IsTimeLimitedGiftActived depends on this.
        return list.Count > 0 ? list : null;
    }

    public bool IsTimeLimitedGiftActived()
    {
        return GetActiveTimeLimitedGiftDBList() != null;
    }

    /// <summary>The gift sells once and has been bought.</summary>
    public bool IsOneTimeGiftSold(int giftId)
    {
        SingleGiftInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(giftId);
        // The sign table is read only for gifts sold once, because && stops at a false m_buyTime.
        return info.m_buyTime && BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, giftId).m_isSigned;
    }

    private void HandlePaySuccess(object data)
    {
        PayData payData = (PayData)data;
        if (payData._payType == PayType.Pay_Gift)
        {
            // _payId holds the gift id as text; int.Parse throws if it is not a number.
            HandleGiftReward(int.Parse(payData._payId));
        }
        // EndPay runs before PAY_RESULT_SUCCESS is raised, so its listeners see the game resumed
        // and the mask gone.
        EndPay();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_RESULT_SUCCESS", data);
    }

    private void HandlePayFail(object data)
    {
        PayData payData = (PayData)data;
        if (payData._payType == PayType.Pay_Gift)
        {
            FlyTip.Create("购买失败！");
        }
        EndPay();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_RESULT_FAIL", data);
    }

    /// <summary>
    /// The payment has its answer: SDKManager.PayRequest paused the game for it, so it resumes, and
    /// the purchase's screen mask goes.
    /// </summary>
    private void EndPay()
    {
        // Undoes one ApplyTimeScale; with nothing left to undo, the time scale is set to 1.
        GameState.GetInstance().RemoveTimeScale();
        if (_mask != null)
        {
            Destroy(_mask.gameObject);
        }
        _mask = null;
    }
}
