/*
 * Shows a gift offer panel that pauses play. Start looks up gift id 1, asks the SDK for its
 * package level, loads the gift picture (a "_bl" variant at levels 2 and 3), writes the price for
 * weapon gifts with m_costType 1, swaps in the hero and open buttons at level 3, plays the enter
 * animation and sets time scale to 0. Buying posts PAY_REQUEST; the pay result messages registered
 * in Awake and removed in OnDestroy end the panel and restore time scale, and Endcb posts
 * BATTLE_BEGIN_REWARD_OVER.
 */
using UnityEngine;

public class MidReward : PopPanelBase
{
    public Transform gift;
    public GameObject btnNormal;
	public Transform root;          
	public GameObject btnHero;
	public GameObject btnOpen;
	public GameObject btnClose;
    // Use this for initialization
    int id = 1;
    string imagePath = "Prefab/gift/gift_pic006";

    void Awake()
    {
        MSGCenter.GetInstance().Register("PAY_RESULT_SUCCESS", OnPaySuccess);
        MSGCenter.GetInstance().Register("PAY_RESULT_FAIL", OnPayFail);
        MSGCenter.GetInstance().Register("PAY_RESULT_CANCEL", OnPayCancel);
    }
    public override void Start()
    {
        base.Start();
        SingleGiftInfo giftInfo = ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(id);

        int packageLevel = 1; //等级礼包属于哪个阶段；
        // The SDK id is offset from the gift id: ids above 8 add 10, the rest add 5, so id 1 asks
        // about 6.
        if (id > 8)
        {
            packageLevel = SDKManager.GetSDKManager().GetPackageLevelById(id + 10);
        }
        else
        {
            packageLevel = SDKManager.GetSDKManager().GetPackageLevelById(id + 5);
        }
        string path = imagePath;
        if (packageLevel == 2 || packageLevel == 3)
        {
            path += "_bl";
        }
        UnityEngine.Object picturePrefab = Resources.Load(path);
        // If the picture fails to load, the picture and price steps are skipped but the buttons,
        // animation and pause still apply.
        if (picturePrefab != null)
        {
            GameObject giftObj = Instantiate(picturePrefab) as GameObject;
            GiftPicture giftPicture = giftObj.GetComponent<GiftPicture>();
            giftPicture.InitView(packageLevel);
            if (giftInfo.m_type == GiftType.WEAPON)
            {
                if (giftInfo.m_costType == 1)
                {
                    giftPicture.m_priceBlack.text = "￥" + giftInfo.m_cost.ToString("0.00");
					giftPicture.m_diamondPrice.gameObject.SetActive(false);
                    // += appends the price to the white label's existing text.
                    giftPicture.m_priceWhite.text += "  ￥" + giftInfo.m_cost.ToString("0.00");
                }
            }
            giftObj.transform.SetParent(gift);
        }
        if (packageLevel == 3)
        {
            btnNormal.SetActive(false);
			btnHero.SetActive (true);
			btnOpen.SetActive (true);
			btnClose.SetActive (false);
        }
        PlayEnterAct(transform,0.6f);
        EndCallback = Endcb;
		SDKManager.GetSDKManager().TDGAAddEvent("关卡结束礼包的弹出和购买", "礼包ID",
			 ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(id).m_name,"类型","弹出");

        // Time scale 0 halts scaled time until close or a pay result sets it back to 1.
        Time.timeScale = 0;
    }

    void OnDestroy()
    {
        MSGCenter.GetInstance().Remove("PAY_RESULT_SUCCESS", OnPaySuccess);
        MSGCenter.GetInstance().Remove("PAY_RESULT_FAIL", OnPayFail);
        MSGCenter.GetInstance().Remove("PAY_RESULT_CANCEL", OnPayCancel);
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    public void OnclickClose()
    {
        SDKManager.GetSDKManager().TDGAAddEvent("游戏进行中礼包(NEW)","类型","点击关闭");
        Time.timeScale = 1;
        PlayOutAct(false, root);
    }

    public void OnclickBuy()
    {
        SDKManager.GetSDKManager().TDGAAddEvent("游戏进行中礼包(NEW)", "类型", "点击购买");
        PayData payData = new PayData();
        payData._payId = id.ToString();
        payData._payType = PayType.Pay_Gift;
        MSGCenter.GetInstance().RunListener("PAY_REQUEST", payData);
    }


	public void Endcb()
	{
		MSGCenter.GetInstance().RunListener("BATTLE_BEGIN_REWARD_OVER", null);
	}

    /// <summary>
    /// Success leaves through the out animation like close; fail and cancel below hide the panel at
    /// once.
    /// </summary>
    public void OnPaySuccess(object data)
    {
        SDKManager.GetSDKManager().TDGAAddEvent("关卡结束礼包的弹出和购买", "礼包ID",
            ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(id).m_name, "类型", "购买成功");
        Time.timeScale = 1;
        PlayOutAct(false, root);
    }

    /// <summary>
    /// Fail and cancel hide the panel, lift its pause and run the end callback, as its close does.
    /// </summary>
    public void OnPayFail(object data)
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
        Endcb();
    }

    public void OnPayCancel(object data)
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
        Endcb();
    }
}
