/*
 * End-of-level reward popup that picks one gift to offer, shows its picture and sends a pay
 * request on buy. Start shuffles gift ids 7, 4 and 3 and checks them in that shuffled order, then
 * gift 1. It offers the first gift that is either not marked by m_buyTime or not yet signed; if
 * none qualifies, it calls Endcb and shows nothing. The chosen id drives the image path, the
 * package level lookup and the pay request. PAY_RESULT_SUCCESS closes the popup, while fail and
 * cancel leave it open.
 */
using UnityEngine;
using System;

public class EndBuyReward : PopPanelBase
{

    public Transform gift;
    public GameObject btnNormal;
    public Transform root;
    public GameObject btnHero;

    public GameObject btnOpen;
    public GameObject btnClose;
    void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_SUCCESS", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_FAIL", OnPayFail);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_CANCEL", OnPayCancel);
    }
    int id = 3;
    string imagePath = "Prefab/gift/gift_pic008";
    public override void Start()
    {
        base.Start();
        int[] id_s = new int[3] { 7, 4, 3 };
        int id_1, id_2, id_3;
        int id_4 = 1;
        //id_s中有不重复的7,4,3 三个数字

        var rand = new System.Random();
        int r = rand.Next() % 3;
        id_1 = id_s[r];
        // The XOR swap moves id_1 into the last slot, leaving the other two ids in slots 0 and 1.
        // It is skipped when r is 2, because XOR-swapping a slot with itself would zero it.
        // Example: r = 0 gives id_1 = 7, the array becomes 3, 4, 7, so id_2 = 3 and id_3 = 4.
        if (r != 2)
        {
            id_s[r] = id_s[r] ^ id_s[2];
            id_s[2] = id_s[r] ^ id_s[2];
            id_s[r] = id_s[r] ^ id_s[2];
        }

        id_2 = id_s[0];
        id_3 = id_s[1];
        //第四个礼包为id4=1

        #region 检查礼包是否买过 并且 是不是被领取过了

        SingleGiftInfo gift1 = ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(id_1);
        SingleGiftInfo gift2 = ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(id_2);
        SingleGiftInfo gift3 = ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(id_3);
        SingleGiftInfo gift4 = ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(id_4);

        DBSingleSign dbg1 = DataMgr.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, gift1.m_id);
        DBSingleSign dbg2 = DataMgr.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, gift2.m_id);
        DBSingleSign dbg3 = DataMgr.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, gift3.m_id);
        DBSingleSign dbg4 = DataMgr.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, gift4.m_id);

        // A gift qualifies when its m_buyTime flag is false or its sign record is not signed; the
        // checks run in the order id_1, id_2, id_3, then 1.
        if (!gift1.m_buyTime || dbg1.m_isSigned == false)
        {
            id = id_1;
        }
        else if (!gift2.m_buyTime || dbg2.m_isSigned == false)
        {
            id = id_2;
        }

        else if (!gift3.m_buyTime || dbg3.m_isSigned == false)
        {
            id = id_3;
        }
        else if (!gift4.m_buyTime || dbg4.m_isSigned == false)
        {
            id = id_4;
        }
        else
        {
            // When nothing qualifies, the reward flow ends without the enter animation, and
            // Time.timeScale is left unchanged.
            Endcb();
            return;
        }

        // Maps each reachable gift id (4, 3, 7 or 1) to its picture prefab.
        if (id == 4)
        {
            imagePath = "Prefab/gift/gift_pic009";
        }
        else if (id == 3)
        {
            imagePath = "Prefab/gift/gift_pic008";
        }
        else if (id == 7)
        {
            imagePath = "Prefab/gift/gift_pic012";
        }
        else if (id == 1)
        {
            imagePath = "Prefab/gift/gift_pic006";
        }


        #endregion


        SingleGiftInfo giftInfo = ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(id);

        // Ids up to 8 query package level id+5, and larger ids query id+10. Every id reachable
        // here is at most 7, so gift 3 asks for level 8 and gift 7 for 12.
        int pack = id > 8 ? SDKManager.GetSDKManager().GetPackageLevelById(id + 10) : SDKManager.GetSDKManager().GetPackageLevelById(id + 5);

        string resName = imagePath;
        if (pack == 2 || pack == 3)
        {
            resName += "_bl";
        }
        UnityEngine.Object dropGo = Resources.Load(resName);
        if (dropGo != null)
        {

            GameObject go = Instantiate(dropGo) as GameObject;
            GiftPicture givePic = go.GetComponent<GiftPicture>();
            givePic.InitView(pack);
            //判断这个礼包是不是一个
            if (giftInfo.m_type == GiftType.WEAPON && giftInfo.m_costType == 1)
            {
                // Weapon gifts with cost type 1 show a yuan price with two decimals instead of the
                // diamond price. A cost of 6 becomes ￥6.00 on the black label and is appended
                // after two spaces to the white label.
                givePic.m_priceBlack.text = "￥" + giftInfo.m_cost.ToString("0.00");
                givePic.m_diamondPrice.gameObject.SetActive(false);
                givePic.m_priceWhite.text += "  ￥" + giftInfo.m_cost.ToString("0.00");
            }

            go.transform.SetParent(gift);

        }
        if (pack == 3)
        {
            btnNormal.SetActive(false);
            btnHero.SetActive(true);
            btnOpen.SetActive(true);
            btnClose.SetActive(false);
        }
        PlayEnterAct(transform, 0.6f);
        EndCallback = Endcb;

        SDKManager.GetSDKManager().TDGAAddEvent("关卡结束礼包的弹出和购买", "礼包ID", ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(id).m_name, "类型", "弹出");

        // Reached only when a gift is shown; OnclickClose also sets the scale back to 1.
        Time.timeScale = 1;
    }


    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_RESULT_SUCCESS", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_RESULT_FAIL", OnPayFail);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_RESULT_CANCEL", OnPayCancel);
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    public void OnclickClose()
    {
        SDKManager.GetSDKManager().TDGAAddEvent("游戏完成后礼包(NEW)", "类型", "点击关闭");

        if (ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(id).m_type == GiftType.TIME_LIMIT)
        {
        }
        Time.timeScale = 1;
        PlayOutAct(false, root);
    }
    public void OnclickBuy()
    {
        SDKManager.GetSDKManager().TDGAAddEvent("游戏完成后礼包(NEW)", "类型", "点击购买");

        PayData _giftPayData = new PayData();
        _giftPayData._payId = id.ToString();
        _giftPayData._payType = PayType.Pay_Gift;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_REQUEST", _giftPayData);
    }


    public void Endcb()
    {
        // Clears the EndBuyReward PlayerPrefs key to 0 before announcing that the end-of-battle
        // reward step is over.
        UnityEngine.PlayerPrefs.SetInt("EndBuyReward", 0);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("BATTLE_END_REWARD_OVER", null);
    }

    public void OnPaySuccess(object data)
    {
        SDKManager.GetSDKManager().TDGAAddEvent("关卡结束礼包的弹出和购买", "礼包ID", ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(id).m_name, "类型", "购买成功");
        PlayOutAct(false, root);
    }
    public void OnPayFail(object data)
    {

    }
    public void OnPayCancel(object data)
    {

    }
}
