/*
 * End-of-level gift popup that offers the level gift held in MapRoot, sends a pay request when the
 * player buys, and logs shows, taps and purchases through the SDK manager. Start settles the gift
 * id and asks the SDK for a package level, which picks the image variant and the button set; it
 * then plays the enter animation. Payment results arrive as PAY_RESULT_* messages, registered in
 * Awake and removed in OnDestroy. Only success closes the popup, and Endcb, set as the end
 * callback, broadcasts BATTLE_END_REWARD_OVER.
 */
using UnityEngine;
using System;

public class EndBuyPop : PopPanelBase
{

    public Transform gift;
    public GameObject btnNormal;
    public GameObject btnHero;

    public Transform root;

    public GameObject btnOpen;
    public GameObject btnClose;

    void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_SUCCESS", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_FAIL", OnPayFail);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_CANCEL", OnPayCancel);
    }


    public override void Start()
    {
        base.Start();
        // Any gift id other than 5 or 6 is replaced by 5, and the change is written back to
        // MapRoot, so later reads and the pay request use it as well.
        if (MapRoot.Instance.LevelGiftId != 5 && MapRoot.Instance.LevelGiftId != 6)
        {
            MapRoot.Instance.LevelGiftId = 5;
        }
        
        // With the id limited to 5 or 6, the id+10 branch is never taken here: id 5 asks for
        // package level 10 and id 6 for 11.
        int pack = MapRoot.Instance.LevelGiftId > 8 ? SDKManager.GetSDKManager().GetPackageLevelById(MapRoot.Instance.LevelGiftId + 10) : SDKManager.GetSDKManager().GetPackageLevelById(MapRoot.Instance.LevelGiftId + 5);

        string resName = MapRoot.Instance.LevelGiftImg;
        // Package levels 2 and 3 load the image resource with the _bl suffix.
        if (pack == 2 || pack == 3)
        {
            resName += "_bl";
        }
        UnityEngine.Object dropGo = Resources.Load(resName);
        if (dropGo != null)
        {
            SingleGiftInfo giftInfo = ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(MapRoot.Instance.LevelGiftId);
            GameObject go = Instantiate(dropGo) as GameObject;
            GiftPicture givePic = go.GetComponent<GiftPicture>();
            givePic.InitView(pack);
            if (giftInfo.m_type == GiftType.WEAPON && giftInfo.m_costType == 1)
            {

            }
            
            go.transform.SetParent(gift);

        }
        PlayEnterAct(transform,0.6f);
        EndCallback = Endcb;

        // Package level 3 hides the normal and close buttons and shows the hero and open buttons
        // instead.
        if (pack == 3)
        {
            btnNormal.SetActive(false);
            btnHero.SetActive(true);
            btnOpen.SetActive(true);
            btnClose.SetActive(false);
        }

        SDKManager.GetSDKManager().TDGAAddEvent("关卡结束礼包的弹出和购买", "礼包ID", ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(MapRoot.Instance.LevelGiftId).m_name, "类型", "弹出");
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

        if (ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(MapRoot.Instance.LevelGiftId).m_type == GiftType.TIME_LIMIT)
        {
        }
        PlayOutAct(false, root);
    }
    public void OnclickBuy()
    {
        SDKManager.GetSDKManager().TDGAAddEvent("游戏完成后礼包(NEW)", "类型", "点击购买");

        PayData _giftPayData = new PayData();
        _giftPayData._payId = MapRoot.Instance.LevelGiftId.ToString();
        _giftPayData._payType = PayType.Pay_Gift;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_REQUEST", _giftPayData);
    }

    
    public void Endcb()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("BATTLE_END_REWARD_OVER", null);
    }

    public void OnPaySuccess(object data)
    {
        SDKManager.GetSDKManager().TDGAAddEvent("关卡结束礼包的弹出和购买", "礼包ID", ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(MapRoot.Instance.LevelGiftId).m_name, "类型", "购买成功");
        PlayOutAct(false, root);
    }
    public void OnPayFail(object data)
    {

    }
    public void OnPayCancel(object data)
    {

    }
}
