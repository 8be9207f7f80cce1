/*
 * End-of-level gift pop-up for gift id 3. On start it loads a picture prefab variant chosen by the
 * gift's package level, fills in prices, and picks which buttons to show by gift type, level and
 * the "FirstBuyFree" preference. Buying either posts PAY_SUCCESS directly on the free path or
 * sends a payment request. The exit broadcasts that the battle-end reward is finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SingleReward2 : PopPanelBase
{
    public Transform gift;

    public Transform root;
    public GameObject btnNormal;
    public GameObject btnHero;
    private int id = 3;
    /// <summary>
    /// Resources path of the gift picture; "_bl" is appended for levels 2 and 3.
    /// </summary>
    private string imagePath = "Prefab/gift/gift_pic008";

    public GameObject close;
    public GameObject open;
    public GameObject btnOpen;
    public GameObject btnClose;

    private void Awake()
    {
        // These handlers stay registered from Awake until OnDestroy.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_SUCCESS", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_FAIL", OnPayFail);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_CANCEL", OnPayCancel);
    }
    


    // Use this for initialization
    public override void Start()
    {
        base.Start();
        SingleGiftInfo giftInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(id);
        // Package id depends on the gift id: above 8 it adds 10, otherwise 5, so id 3 looks up
        // package 8.
        int level = id > 8 ? SDKManager.GetSDKManager().GetPackageLevelById(id + 10) : SDKManager.GetSDKManager().GetPackageLevelById(id + 5);
        string path = imagePath;
        if (level == 2 || level == 3)
        {
            path += "_bl";
        }
        UnityEngine.Object prefab = Resources.Load(path);
        // The picture is built only when the prefab loads; otherwise the buttons are still set up
        // below.
        if (prefab != null)
        {
            GameObject picture = Instantiate(prefab) as GameObject;
            GiftPicture gp = picture.GetComponent<GiftPicture>();
            gp.InitView(level);
            // Weapon gifts with cost type 1 show a currency price with two decimals, for example 6
            // becomes "6.00", and hide the diamond price.
            if (giftInfo.m_type == GiftType.WEAPON && giftInfo.m_costType == 1)
            {
                gp.m_priceBlack.text = "￥" + giftInfo.m_cost.ToString("0.00");
                gp.m_diamondPrice.gameObject.SetActive(false);
                gp.m_priceWhite.text = gp.m_priceWhite.text + "  ￥" + giftInfo.m_cost.ToString("0.00");
            }
            picture.transform.SetParent(gift);

            // Price texts are hidden when the preference is missing or equals 1, the value that
            // sends OnclickBuy down the free path.
            if (!PlayerPrefs.HasKey("FirstBuyFree") || PlayerPrefs.GetInt("FirstBuyFree") == 1)
            {
                gp.m_priceBlack.enabled = false;
                gp.m_priceWhite.enabled = false;
            }
        }

        PlayEnterAct(transform,0.6f);
        EndCallback = Endcb;
       
        // Hero gifts use the hero button and all others use the normal one; the blocks below may
        // override this.
        if (BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(id).m_type == GiftType.HERO)
        {
            btnHero.SetActive(true);
            btnNormal.SetActive(false);
        }
        else
        {
            btnHero.SetActive(false);
            btnNormal.SetActive(true);
        }
        SDKManager.GetSDKManager().TDGAAddEvent("关卡结束礼包的弹出和购买", "礼包ID", BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(id).m_name, "类型", "弹出");
        PlayerPrefs.SetInt("FirstBuyFree", 0);
        if (!PlayerPrefs.HasKey("FirstBuyFree") || PlayerPrefs.GetInt("FirstBuyFree") == 1)
        {
            btnNormal.SetActive(false);
            btnHero.SetActive(true);
            close.SetActive(false);
            open.SetActive(false);

            PlayerPrefs.SetInt("FirstBuyFree", 1);
        }

        // Level 3 always uses the hero button and shows the open-state button.
        if (level == 3)
        {
            btnNormal.SetActive(false);
            btnHero.SetActive(true);
            btnOpen.SetActive(true);
            btnClose.SetActive(false);
        }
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
        PlayOutAct(false, root);
    }

    public void OnclickBuy()
    {
        SDKManager.GetSDKManager().TDGAAddEvent("游戏完成后礼包(NEW)", "类型", "点击购买");
        // When the flag is 1, it posts PAY_SUCCESS itself with value 2, with no payment request,
        // and clears the flag.
        if (PlayerPrefs.GetInt("FirstBuyFree") == 1)
        {
            SingleShopInfo shopInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.GetInfoByID(id);

            PayData data = new PayData();
            data._payId = id.ToString();
            data._payType = PayType.Pay_Gift;
            data.value = 2;
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_SUCCESS", data);
            PlayerPrefs.SetInt("FirstBuyFree", 0);
            
        }
        else
        {
            PayData data = new PayData();
            data._payId = id.ToString();
            data._payType = PayType.Pay_Gift;
            // The result comes back as PAY_RESULT_* messages, handled below.
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_REQUEST", data);
        }
    }

    public void Endcb()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("BATTLE_END_REWARD_OVER", null);
    }

    public void OnPaySuccess(object data)
    {
        // Runs for any PAY_RESULT_SUCCESS message, whatever its pay type or id. It logs the
        // purchase under MapRoot's level gift id and starts the exit.
        SDKManager.GetSDKManager().TDGAAddEvent("关卡结束礼包的弹出和购买", "礼包ID", BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(MapRoot.Instance.LevelGiftId).m_name, "类型", "购买成功");
        PlayOutAct(false,root);
    }

    public void OnPayFail(object data)
    {
    }

    public void OnPayCancel(object data)
    {
    }
}
