/*
 * Gift pack panel that shows a countdown for time-limited packs and logs analytics events on close
 * and on buy. Each event name is chosen from the static whereInto entry screen, the pack id or
 * name and the next scene name. Cash packs are bought through a screen mask handed to GiftMgr,
 * while diamond packs deduct diamonds locally and broadcast "giftReward". Closing and buying both
 * end in OnDestroyCallBack, which clears whereInto, restores scrolling when no earlier panel is
 * open, and destroys the panel and its mask. When the next scene is "test", the panel adds a zero
 * time scale after starting and removes it in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GiftBox : BasePanel
{
    //礼包内容
    public Transform m_pic;
    //购买按钮
    public MyButton m_btBuy;
    //免费领取按钮
    public MyButton m_btGet;
    //限时礼包时间
    public Text m_time;
    //礼包信息
    public SingleGiftInfo m_info;
    //关闭礼包
    public MyButton m_btClose;

    public MyButton m_btCloseBlack;

    public MyButton m_btOpen;

    /// <summary>
    /// 礼包支付方式
    /// </summary>
    enum costType
    {
        /// <summary>
        /// These values match m_info.m_costType as cast in OnClickBtBuy; any other value reaches
        /// the default branch and only the logging runs.
        /// </summary>
        RMB = 1,
        DIAMOND = 2
    }

    /// <summary>
    /// 统计礼包打开后进入那个界面定义 
    /// </summary>
    public static string whereInto = null;

    public override void Awake()
    {
        base.Awake();

        // The back key closes the panel exactly like the close button.
        _needMask = true;
        _dgtBackKey = OnClickBtClose;
    }

    public override void Start()
    {
        base.Start();

        // The added callback freezes time only when the next scene is "test"; OnDestroy removes
        // the time scale under the same test.
        StartEndCallback += () =>
        {
            if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test")
            {
                GameState.GetInstance().ApplyTimeScale(0);
            }
        };
    }

    public override void Update()
    {
        base.Update();

        // 倒计时
        if (m_info != null && m_info.m_type == GiftType.TIME_LIMIT)
        {
            // The deadline is recomputed every frame from the gift database record rather than
            // from a cached value.
            DBSingleGift tempInfo = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbGiftLib.GetDBById(m_info.m_id);

            if (tempInfo != null)
            {
                // The deadline is the record's start time, parsed with Convert.ToDateTime, plus
                // m_timeLimit seconds; a 10:00:00 start with a 3600 limit ends at 11:00:00, so at
                // server time 10:15:30 the label reads 00:44:30.
                DateTime time = Convert.ToDateTime(tempInfo.m_startTime).AddSeconds(m_info.m_timeLimit);
                TimeSpan res = time - BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime;

                // Rebuilding the span from days, hours, minutes and seconds drops the
                // milliseconds, so ToString shows whole seconds.
                TimeSpan lastTime = new TimeSpan(res.Days, res.Hours, res.Minutes, res.Seconds);
                m_time.text = lastTime.ToString();
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test")
        {
            GameState.GetInstance().RemoveTimeScale();
        }
    }

    public void OnClickBtClose()
    {
        //TD统计部分
        if (GiftBox.whereInto != null)
        {
            // The entry screen picks the event name; for the main screen, only pack ids 5, 6 and 9
            // log an event, compared as text.
            if (GiftBox.whereInto.CompareTo("选关界面") == 0)
            {
                SDKManager.GetSDKManager().TDGAAddEvent("备战界面礼包(NEW)", "类型", "点击关闭");
            }
            else if (GiftBox.whereInto.CompareTo("失败界面") == 0)
            {
                SDKManager.GetSDKManager().TDGAAddEvent("游戏失败礼包(NEW)", "类型", "点击关闭");
            }
            else if (GiftBox.whereInto.CompareTo("主界面") == 0)
            {
                if (m_info.m_id.ToString().CompareTo("5") == 0)
                {
                    SDKManager.GetSDKManager().TDGAAddEvent("主界面至尊礼包(NEW)", "类型", "点击关闭");
                }
                else if (m_info.m_id.ToString().CompareTo("6") == 0)
                {
                    SDKManager.GetSDKManager().TDGAAddEvent("主界面忍小瞄礼包(NEW)", "类型", "点击关闭");
                }
                else if (m_info.m_id.ToString().CompareTo("9") == 0)
                {
                    SDKManager.GetSDKManager().TDGAAddEvent("主界面魔焰狂刀(NEW)", "类型", "点击关闭");
                }
            }
        }
        // The close path forces time scale back to 1 and broadcasts "msgCloseGift" before the exit
        // animation.
        Time.timeScale = 1;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("msgCloseGift", null);
        // OnDestroyCallBack is passed as the completion action, so cleanup waits for the out
        // animation.
        PlayOutAct(OnDestroyCallBack);

    }

    void OnDestroyCallBack()
    {
        if (GiftBox.whereInto != null)
        {
            GiftBox.whereInto = null;
        }
        // Scrolling is re-enabled only when PanelMgr reports no previous panel, so a panel
        // underneath keeps scrolling locked.
        if (!BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        }
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("giftBox");
        // The mask requested by _needMask in Awake is removed here together with the panel.
        Destroy(m_goMask);
    }

    public void OnClickBtBuy()
    {
        // A cost type of 1 goes to the cash purchase and 2 to the diamond purchase.
        switch ((costType)m_info.m_costType)
        {
            case costType.RMB:
                {
                    //TD统计部分
                    if (GiftBox.whereInto != null)
                    {
                        if (GiftBox.whereInto.CompareTo("选关界面") == 0)
                        {
                            SDKManager.GetSDKManager().TDGAAddEvent("备战界面礼包(NEW)", "类型", "点击购买");
                        }
                        else if (GiftBox.whereInto.CompareTo("失败界面") == 0)
                        {
                            SDKManager.GetSDKManager().TDGAAddEvent("游戏失败礼包(NEW)", "类型", "点击购买");
                        }else if (GiftBox.whereInto.CompareTo("主界面") == 0)
                        {
                            if (m_info.m_id.ToString().CompareTo("5")==0)
                            {
                                SDKManager.GetSDKManager().TDGAAddEvent("主界面至尊礼包(NEW)", "类型", "点击购买");
                            }else if (m_info.m_id.ToString().CompareTo("6")==0)
                            {
                                SDKManager.GetSDKManager().TDGAAddEvent("主界面忍小瞄礼包(NEW)", "类型", "点击购买");
                            }else if (m_info.m_id.ToString().CompareTo("9")==0)
                            {
                                SDKManager.GetSDKManager().TDGAAddEvent("主界面魔焰狂刀(NEW)", "类型", "点击购买");
                            }
                        }
                    }

                    PayData data = new PayData();
                    data._payType = PayType.Pay_Gift;
                    data._payId = m_info.m_id.ToString();

                    // For cash, a screenMask UI is shown over the current scene; once it exists,
                    // the pay request and its ScreenMask are handed to GiftMgr.
                    BaseAllSceneSingleton<UIMgr>.GetInstance().ShowUI("screenMask", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, null, (GameObject go) =>
                    {
                        BaseAllSceneSingleton<GiftMgr>.GetInstance().SendBuyMsg(data, go.GetComponent<ScreenMask>());
                    });
                    break;
                }
            case costType.DIAMOND:
                {
                    // 判断是否钻石是否充足>>不足则弹出商店界面
                    if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond < m_info.m_cost)
                    {
                        // With too few diamonds, the fast-buy box opens with the best diamond shop
                        // entry; nothing is deducted and no reward is sent.
                        SingleShopInfo temp = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();

                        FastBuyBox.Create("Prefab/shop/", temp, "fastBuyBox");
                    }
                    else
                    {
                        // 钻石充足则从玩家数据中扣去礼包的价格
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= m_info.m_cost;
                        // 礼包的ID发送给MainUI发奖励部分
                        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("giftReward", m_info.m_id);

                        // This branch runs after the local deduction and the "giftReward"
                        // broadcast of the pack id.
                        FlyTip.Create("购买成功！");
                    }
                    break;
                }

            default:
                break;
        }

        // The generic purchase event and the scene-based events below are logged on every buy
        // click, even when only the shop was opened.
        SDKManager.GetSDKManager().TDGAAddEvent("玩家购买礼包", "礼包ID", m_info.m_name, "类型", "点击购买");

        // Scene-based events are keyed by next scene name and pack name; other names log nothing
        // here.
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "Main")
        {
            if (m_info.m_name == "特惠礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面购买特惠礼包", "类型", "点击购买");
            }
            else if (m_info.m_name == "新手礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面购买新手礼包", "类型", "点击购买");
            }
            else if (m_info.m_name == "限时礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面购买限时礼包", "类型", "点击购买");
            }
        }
        else if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "SelectLevel")
        {
            if (m_info.m_name == "特惠礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在关卡界面购买特惠礼包", "类型", "点击购买");
            }
            else if (m_info.m_name == "新手礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在关卡界面购买新手礼包", "类型", "点击购买");
            }
            else if (m_info.m_name == "限时礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在关卡界面购买限时礼包", "类型", "点击购买");
            }
        }

        // This extra event is logged only for time-limited packs opened from the quit box.
        if (m_info.m_isQuitBoxCall && m_info.m_type == GiftType.TIME_LIMIT)
            SDKManager.GetSDKManager().TDGAAddEvent("玩家在退出界面购买限时礼包", "类型", "点击购买");

        // Buying closes the panel at once, without the exit animation, the time-scale reset or the
        // "msgCloseGift" broadcast done on close.
        OnDestroyCallBack();
    }
}
