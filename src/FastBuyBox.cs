/*
 * Runs a quick-purchase popup for one shop item. Create picks the "diamondBuyBox" prefab when the
 * item is the best diamond pack and "fastBuyBox" otherwise. Once UIMgr has shown it, Create fills
 * in the icon, amount and price and logs a popup event. The buy button sends diamond packs to
 * payment through "PAY_REQUEST", while coin and power packs are paid from the player's coin or
 * diamond balance before closing. On the "test" scene the panel pauses game time after it opens
 * and removes that time scale when it closes. The static whereInto tag is cleared on every close.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class FastBuyBox : BasePanel
{
    /// <summary>
    /// Static tag for where the diamond pack was opened from, shared by every instance. It feeds
    /// the diamond-pack analytics and is reset to null in OnDestroyCallBack, so each tag covers one
    /// opening.
    /// </summary>
    public static string whereInto = null;
    public Transform m_icon;
    public Text m_txNum;
    public Text m_txBtName;
    public Image m_costIcon;
    public Text m_txPrice;

    /// <summary>
    /// Both fields are set in Create's show callback. _key is the UIMgr key used later to destroy
    /// this panel.
    /// </summary>
    private SingleShopInfo _info;
    private string _key;

    public MyButton m_btClose;
    public MyButton m_btCloseBlack;
    /// <summary>
    /// For the best diamond pack, the buy and claim buttons are swapped depending on the SDK
    /// package flag.
    /// </summary>
    public GameObject m_btGoumai;
    public GameObject m_btLinqu;

    public FastBuyBox() { }

    public override void Awake()
    {
        base.Awake();
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test")
        {
            // With paused game time set in StartEndCallback, new tweens must ignore the time
            // scale, or the panel's animations would freeze on the test scene.
            DG.Tweening.DOTween.defaultTimeScaleIndependent = true;
        }
        _needMask = true;
        // The back key behaves like the close button, including the out animation.
        _dgtBackKey = OnClickBtClose;
    }

    public override void Start()
    {
        base.Start();

        // Pauses game time only on the test scene. OnDestroyCallBack pairs this with
        // RemoveTimeScale.
        StartEndCallback = () =>
        {
            if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test")
            {
                GameState.GetInstance().ApplyTimeScale(0);
            }
        };
    }

    public static FastBuyBox Create(string path, SingleShopInfo info, string key = "fastBuyBox")
    {
        // Blocks scrolling behind the popup. OnDestroyCallBack restores it only when PanelMgr
        // reports no previous panel.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        string panelName = "fastBuyBox";
        // This is a reference comparison with the best diamond pack. When it matches, the caller's
        // key is replaced by "diamondBuyBox", so the returned panel is looked up under that key.
        if (info == BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond())
        {
            panelName = "diamondBuyBox";
            key = panelName;
        }

        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel(panelName, BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, () =>
        {
            FastBuyBox p = BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<FastBuyBox>(key);
            p._info = info;
            p._key = key;

            //构造图片
            if (p.m_icon)
                GameTool.AddPrefab(info.m_icon, "Prefab/shop/", p.m_icon);
            p.m_txNum.text = info.m_number.ToString();

            if (info == BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond())
            {
                // Any flag other than 1 shows the claim button and the black close button. Flag 1
                // keeps the buy button and the normal close button.
                int nFlag = SDKManager.GetSDKManager().GetPackageLevelById(1);
                bool bGot = false;
                if (nFlag != 1)
                {
                    p.m_btGoumai.SetActive(false);
                    p.m_btLinqu.SetActive(true);
                    bGot = true;
                }
                p.m_btClose.gameObject.SetActive(!bGot);
                p.m_btCloseBlack.gameObject.SetActive(bGot);

            }

            string strUnit = null;
            string strIconPath = null;
            // Builds the price prefix and cost icon. For example, RMB with cost 6 gives "￥ 6" and
            // hides the icon, while DIAMOND with cost 6 gives "  6" plus the diamond icon prefab.
            // Other types leave strUnit null, so the text is just "6".
            switch ((BaseItemBar.CostType)info.m_costType)
            {
                case BaseItemBar.CostType.RMB:
                    strUnit = "￥ ";
                    break;
                case BaseItemBar.CostType.DIAMOND:
                    strUnit = "  ";
                    strIconPath = "public_icon_diamond";
                    break;
                case BaseItemBar.CostType.GOLD:
                    strUnit = "  ";
                    strIconPath = "public_icon_coin";
                    break;
                default:
                    break;
            }

            if (strIconPath != null)
                GameTool.AddPrefab(strIconPath, "Prefab/com/", p.m_costIcon.transform);
            else
                p.m_costIcon.gameObject.SetActive(false);
            p.m_txPrice.text = strUnit + info.m_cost.ToString();

            //TDGA统计事件
            switch (info.m_type)
            {
                case ShopType.SHOP_COIN:
                    SDKManager.GetSDKManager().TDGAAddEvent("金币不够弹出最大金币包", "类型", "弹出");
                    break;
                case ShopType.SHOP_DIAMOND:
                    SDKManager.GetSDKManager().TDGAAddEvent("钻石不够弹出最大钻石包", "类型", "弹出");
                    break;
                case ShopType.SHOP_POWER:
                    SDKManager.GetSDKManager().TDGAAddEvent("体力不够弹出体力包", "类型", "弹出");
                    break;
            }
        }, false, false, key);
        return BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<FastBuyBox>(key);
    }

    public void OnClickBtBuy()
    {
        // The click is logged before payment, so it is recorded even when the player can't afford
        // the item.
        switch (_info.m_type)
        {
            case ShopType.SHOP_COIN:
                SDKManager.GetSDKManager().TDGAAddEvent("金币不够弹出最大金币包", "类型", "点击购买");
                break;
            case ShopType.SHOP_DIAMOND:
                SDKManager.GetSDKManager().TDGAAddEvent("钻石不够弹出最大钻石包", "类型", "点击购买");
                break;
            case ShopType.SHOP_POWER:
                SDKManager.GetSDKManager().TDGAAddEvent("体力不够弹出体力包", "类型", "点击购买");
                break;
        }
        switch (_info.m_type)
        {
            // Diamond packs are never paid from the local balance. A PayData with the shop pay
            // type and item id goes to the "PAY_REQUEST" listeners, and the panel closes straight
            // away.
            case ShopType.SHOP_DIAMOND:
                //TDGA统计事件
                if (FastBuyBox.whereInto != null)
                {
                    if (FastBuyBox.whereInto.CompareTo("主界面砖石大礼包") == 0)
                    {
                        SDKManager.GetSDKManager().TDGAAddEvent("主界面砖石大礼包(NEW)", "类型", "点击购买");
                    }
                    SDKManager.GetSDKManager().TDGAAddEvent("购买砖石礼包(NEW)", "地点", FastBuyBox.whereInto);
                }

                PayData data = new PayData();
                data._payType = PayType.Pay_Shop;
                data._payId = _info.m_id.ToString();
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_REQUEST", data);
                break;
            case ShopType.SHOP_COIN:
                // The cost is deducted first, and coins are granted only after that succeeds. For
                // example, a cost of 10 diamonds with 25 held leaves 15 diamonds and adds m_number
                // coins.
                if (isPlayerPayByType((BaseItemBar.CostType)_info.m_costType, _info.m_cost))
                {
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += _info.m_number;
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.ui_GetGold, true));
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.BUY_GOLD,_info.m_number));
                    //TDGA统计事件
                    SDKManager.GetSDKManager().TDGAAddEvent("金币不够弹出最大金币包", "类型", "购买成功");

                    // Records the coin gain with a label built from m_trueNumber and m_plusNumber
                    // and the total m_number.
                    SDKManager.GetSDKManager().TDGAAddObtainCoinEvent("买" + _info.m_trueNumber + "赠" + _info.m_plusNumber, _info.m_number);
                }
                else
                {
                    // Not enough currency: "shopBuyFail" is raised with the matching best pack as
                    // its payload.
                    showMsgByType((BaseItemBar.CostType)_info.m_costType);
                }
                break;
            case ShopType.SHOP_POWER:
                if (isPlayerPayByType((BaseItemBar.CostType)_info.m_costType, _info.m_cost))
                {
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_power += _info.m_number;
                    // The fight-ready panel's start waits for this to start the battle.
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("msgBuySuccessful", null);
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.ui_GetHeart, true));

                    //TDGA统计事件
                    SDKManager.GetSDKManager().TDGAAddEvent("体力不够弹出体力包", "类型", "购买成功");
                }
                else
                {
                    showMsgByType((BaseItemBar.CostType)_info.m_costType);
                }
                break;
            default:
                break;
        }
        // Closes right away, without the out animation, whether or not the purchase succeeded.
        OnDestroyCallBack();
    }

    public void OnClickBtClose()
    {
        if (FastBuyBox.whereInto != null && FastBuyBox.whereInto.CompareTo("主界面砖石大礼包") == 0)
        {
            SDKManager.GetSDKManager().TDGAAddEvent("主界面砖石大礼包(NEW)", "类型", "点击关闭");
        }
        // Unlike the buy path, closing plays the out animation and then destroys the panel in its
        // completion callback.
        PlayOutAct(new TweenCallback(OnDestroyCallBack));
    }

    /// <summary>
    /// Tears down in this order: clear the whereInto tag, restore scrolling when no previous panel
    /// exists, lift the time scale on the test scene, destroy the panel by _key, then destroy its
    /// mask.
    /// </summary>
    private void OnDestroyCallBack()
    {
        if (FastBuyBox.whereInto != null)
            FastBuyBox.whereInto = null;

        if (!BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        }
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test")
        {
            GameState.GetInstance().RemoveTimeScale();
        }
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel(_key);
        GameObject.Destroy(m_goMask);
    }

    /// <summary>
    /// Returns false and leaves balances unchanged when the diamond or coin balance is below cost.
    /// Otherwise it deducts the cost and raises "shopBuySuccess". Cost types other than DIAMOND and
    /// GOLD deduct nothing and still return true.
    /// </summary>
    private bool isPlayerPayByType(BaseItemBar.CostType type, int cost)
    {
        PlayerData data = BaseAllSceneSingleton<PlayerData>.GetInstance();
        switch (type)
        {
            case BaseItemBar.CostType.DIAMOND:
                if (data.m_diamond < cost)
                {
                    return false;
                }
                data.m_diamond -= cost;

                // Diamonds spent while the active scene is "test" are also added to the battle
                // spending total.
                if (SceneManager.GetActiveScene().name == "test")
                {
                    data.m_costDiamondInBattle += cost;
                }
                break;
            case BaseItemBar.CostType.GOLD:
                if (data.m_coin < cost)
                {
                    return false;
                }
                data.m_coin -= cost;
                break;
            default:
                break;
        }

        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("shopBuySuccess", null);

        return true;
    }

    /// <summary>
    /// Picks the best diamond pack or best coin pack as the "shopBuyFail" payload for DIAMOND or
    /// GOLD. Any other type sends null.
    /// </summary>
    protected void showMsgByType(BaseItemBar.CostType type)
    {
        //金币数不足显示最大金币包
        SingleShopInfo info = null;
        switch (type)
        {
            case BaseItemBar.CostType.DIAMOND:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();

                break;
            case BaseItemBar.CostType.GOLD:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestCoin();
                break;
            default:
                break;
        }
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("shopBuyFail", info);
    }
}
