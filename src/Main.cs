/*
 * Runs the main menu scene. Start registers message handlers, sets the scroll and click flags, and
 * calls InitView. InitView compares the stored login date with today's server date to decide
 * whether to open the weekly sign panel or run the unlock pass with its messages, whether to open
 * the fresh gift popup, and which gift buttons to show. Each frame, Update pulses the level and
 * endless buttons in opposite directions and records where the mouse was pressed, for tap
 * detection. Click handlers check PlayerData unlock flags and hero ownership, then show a message
 * box or close a door transition and load a scene or panel. Gift handlers branch on
 * SDKManager.giftClose between sending a purchase and opening a popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using unityTool;
using System;
using DG.Tweening;

/// <summary>
/// The Start, Update, _dgtBackKey and OnClickBtPlus* members it uses come from
/// BaseScene&lt;Main&gt;. The state it reads and writes is kept in the PlayerData, TipMgr, TimeMgr
/// and GuideManager singletons and in PlayerPrefs, not in fields of this object.
/// </summary>
public class Main : BaseScene<Main>
{
    /// <summary>
    /// FuncUnlock and SetFuncUnlockState call EnableTouch on m_btBoss, m_btEndless and m_btLimit:
    /// (false, true) while a mode is locked, (true, false) once it is playable. PlayBtAni pulses
    /// m_btLevel and m_btEndless.
    /// </summary>
    public MyButton m_btLimit;
    public MyButton m_btBoss;
    public MyButton m_btEndless;
    public MyButton m_btLevel;
    public MyButton m_btGift1;
    /// <summary>
    /// InitView and changeGiftState show or hide m_btGift2, m_btGift3 and m_weaponGift from the
    /// purchase and sign state of gift configs 5, 6 and 9.
    /// </summary>
    public MyButton m_btGift2;
    public MyButton m_btGift3;
    public MyButton m_newGift;
    public MyButton m_weaponGift;
    public MyButton m_btTimeLimitGift;

    /// <summary>
    /// Red-dot objects passed to TipMgr.SetTipVisible together with their ButtonType.
    /// HandleUpdateTip maps a ButtonType back to one of these four.
    /// </summary>
    public GameObject m_tipForLimit;
    public GameObject m_tipForBoss;
    public GameObject m_tipForLucky;
    public GameObject m_tipForActivity;
    /// <summary>
    /// Start hides it when the guide is already at step 115, and onClickJumpGuide hides it after
    /// setting that step.
    /// </summary>
    public GameObject m_JumpGuideBt;

    public HeroScroll m_heroScroll;

    /// <summary>
    /// Update sets _v3Down on every left-button press. OnClickHeroItem sets _v3Up and compares the
    /// two to tell a tap from a drag.
    /// </summary>
    Vector3 _v3Down;
    Vector3 _v3Up;

    /// <summary>
    /// Cached in Start so that PlayBtAni, which runs from the first Update on, has them ready.
    /// </summary>
    Transform _trfBtLevel;
    Transform _trfBtEndless;

    /// <summary>
    /// Per-frame scale step and the turnaround bounds used by PlayBtAni. The step is not multiplied
    /// by Time.deltaTime, so the pulse speed follows the frame rate.
    /// </summary>
    float _aniSpeed = 0.0007f;
    float _minScale = 0.98f;
    float _maxScale = 1.02f;

    /// <summary>
    /// Font size for the message boxes in this class, except the locked-mode prompts, which pass
    /// 50.
    /// </summary>
    const int _fontSize = 45;

    //用于判断当前顶部礼包显示的是哪一个
    int _curGift2_ID;        //正在显示的gift2的ID
    int _lastGift2_ID;       //刚刚显示的gift2的ID
    string _lastIcon;         //刚刚显示的icon的Sprite

    /// <summary>
    /// Pulse direction for m_btLevel. m_btEndless always moves the opposite way in the same frame.
    /// </summary>
    bool _isBtLevelUp = true;

    /// <summary>
    /// Scratch copies of the current scales, overwritten every frame by PlayBtAni.
    /// </summary>
    Vector3 _curBtLevelScale, _curBtEndlessScale;

    /// <summary>
    /// Set when InitView opens the weekly sign panel. While it is true, InitView skips FuncUnlock,
    /// its own GUIDE_ENABLE broadcast and the fresh gift popup.
    /// </summary>
    bool _showSign = false;
    Action<object> _dgtCloseMsgBox; // shows the next unlock tip; removed at destroy

    /// <summary>
    /// Opened by onClickBtAbout and closed again by Update at the next left-button press.
    /// </summary>
    public GameObject about;

    /// <summary>
    /// FRESH_GIFT_ID drives the login gift popup and OnClickNewGift. HERO_GIFT_ID drives
    /// m_btGift2's visibility and its pay id "5".
    /// </summary>
    private const int FRESH_GIFT_ID = 1;	//age=0 //新手礼包ID
    private const int DISCOUNT_GIFT_ID = 2;	//age=1 //特惠礼包ID

    private const int HERO_GIFT_ID = 5;	//age=4 //超值礼包ID

    private const int WEAPON_GIFT_ID = 10;  //age=9 //魔焰狂刀礼包ID

    /// <summary>
    /// Handlers are registered and the endless flag is written before InitView, so the unlock
    /// checks inside InitView read unlockForEndless as already set.
    /// </summary>
    public override void Start()
    {
        base.Start();

        // _dgtBackKey belongs to the base scene. In this scene the back action only broadcasts
        // EXIT_REQUEST with false, and the listeners of that message decide what happens.
        _dgtBackKey = () =>
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("EXIT_REQUEST", false);
        };

        InitListener();

        //默认解锁无尽
        BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("unlockForEndless", 1);
        // The scene starts with vertical scrolling and hero clicks allowed but mouse scrolling
        // off. OnClickForScroll turns mouse scrolling on later, and most navigation handlers turn
        // m_canScroll off before their door transition.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScrollByMouse = false;
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canClickHero = true;

        // Must run before the first Update, because PlayBtAni dereferences these transforms every
        // frame.
        _trfBtLevel = m_btLevel.transform;
        _trfBtEndless = m_btEndless.transform;

        InitView();

        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", new MicData("bgMain",true));


        //这里区判断一下是不是进入结算界面之后点击返回进来的，如果是，则将guideStep设置为1089
        //当点击“限购说明”进入到SelectLevel场景后再返回时会触发这里的点击关卡出发引导的代码
        //所以在点击限购说明时要对guide进行保护
        int t_curStep=GuideManager.GetInstance().GetCurStep();
        // t_curStep is read once, before this block, so the 115 test below uses the step as it was
        // on entry, not 1089.
        if(t_curStep==1088)
        {
            GuideManager.GetInstance().SetNextStep(1089);
            GuideManager.GetInstance().UpdateGuideStep();
            GuideManager.GetInstance().updateStep();
        }

        // Called after InitView, so the giftClose checks made during InitView use whatever value
        // SDKManager held before this call.
        SDKManager.GetSDKManager().getConfigData();

        if(t_curStep==115)
        {
            m_JumpGuideBt.SetActive(false);
        }
    }

    public override void Update()
    {
        base.Update();

        //按钮动画
        PlayBtAni();

        // Records the press point for OnClickHeroItem and hides the about panel on any press,
        // including presses on other buttons.
        if (Input.GetMouseButtonDown(0))
        {
            _v3Down = Input.mousePosition;
            about.SetActive(false);
        }
    }

    //-----------------------注册监听-------------------------
    void InitListener()
    {
        // Each registration here has a matching Remove in OnDestroy, and any new registration
        // needs one too.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateTip", HandleUpdateTip);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("gotoUnlockHero", HandleGoToUnlockHero);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_SUCCESS", HandlePaySuccess);
    }

    //---------------------消息处理函数------------------------
    void HandleUpdateTip(object obj)
    {
        // obj must be a boxed int, otherwise the unboxing cast throws InvalidCastException. A
        // ButtonType outside the four cases leaves t_goTip null, and the null is still passed to
        // SetTipVisible.
        ButtonType t_type = (ButtonType)(int)obj;
        GameObject t_goTip = null;
        switch (t_type)
        {
            case ButtonType.bt_material:
                t_goTip = m_tipForLimit;
                break;
            case ButtonType.bt_boss:
                t_goTip = m_tipForBoss;
                break;
            case ButtonType.bt_lucky:
                t_goTip = m_tipForLucky;
                break;
            case ButtonType.bt_activity:
                t_goTip = m_tipForActivity;
                break;
        }
        BaseAllSceneSingleton<TipMgr>.GetInstance().SetTipVisible(t_goTip, t_type);
    }

    //跳到解锁英雄界面
    void HandleGoToUnlockHero(object obj)
    {
        // obj must be a boxed int hero id. The call-button callback first sets that hero as the
        // fighting hero and resets the scroll, so m_curHeroItem is read only after ResetHero has
        // run.
        int t_heroId = (int)obj;
        MsgBox.Create("出战英雄还未拥有,请立即召唤", _fontSize, MsgBtType.bt_call,
            delegate ()
            {
                SetHeroQueue(t_heroId);
                m_heroScroll.m_curHeroItem.OnClickBtCall();
            });
    }

//-----------------------初始化----------------------
    void InitView()
    {
        // Clears the temporary boss and limit data and refreshes the hero scroll. It then takes
        // one of three paths from firstLogonTime compared with today's server date: same day, an
        // earlier day, or never stored.
        BaseAllSceneSingleton<TimeMgr>.GetInstance().m_canStop=true;

        PlayerData t_playerData = BaseAllSceneSingleton<PlayerData>.GetInstance();
        //初始化动态数据
        t_playerData.ResetTmpBossData();
        t_playerData.ResetTempLimitData();

        //刷新英雄
        m_heroScroll.InitView();

        //判断是不是首次登陆
        string t_lastLoginData = t_playerData.GetDataString("firstLogonTime");
        // ToShortDateString follows the current culture, and both the stored and the compared
        // strings come from this call. Example: a date stored yesterday differs from today's, so
        // SetFuncUnlockState and SetTipVisible set button states and red dots without queuing
        // unlock messages or writing flags.
        if (t_lastLoginData != BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime.ToShortDateString())
        {
            SetFuncUnlockState ();
            SetTipVisible ();
            if (t_lastLoginData == string.Empty)
            {
                // Reached only when firstLogonTime was never stored. firstLogon equal to 1 opens
                // the sign panel and stores today's date. Any other value enables the guide and
                // leaves the date empty, so the next visit takes this branch again.
                int t_firstLogon = t_playerData.GetDataInt("firstLogon");
                //新手
                if ((t_lastLoginData == String.Empty) && (t_firstLogon == 1))
                {
                    //显示签到界面
                    _showSign = true;
                    BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("signWeeklyPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, null,true,true,string.Empty);
                    t_playerData.SetData("firstLogonTime", BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime.ToShortDateString());
                }
                else
                {
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GUIDE_ENABLE", null);
                }
            }
            else
            {
                //显示签到界面
                _showSign = true;
                // A date from an earlier day always opens the sign panel and overwrites the date,
                // so this path opens the panel at most once per server day.
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("signWeeklyPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, null,true,true,string.Empty);
                t_playerData.SetData("firstLogonTime", BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime.ToShortDateString());
            }

            //如果没有执行新手指引，则立即开启
            //前提是不弹出签到界面
            if (!_showSign)
            {
                // Without the sign panel, the unlock pass that writes flags and shows messages
                // runs now. When the sign panel is shown, InitView does not call FuncUnlock at
                // all.
                SetFunUnlockAndTip();
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GUIDE_ENABLE", null);
            }
        }
        else
        {
            // Same-day visit: no sign panel, and the unlock pass and guide run directly.
            SetFunUnlockAndTip();
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GUIDE_ENABLE", null);
        }

        //检测是否需要直接开始关卡
        if (t_playerData.m_openReadyForModel)
        {
            // OnClickBtEndless reads m_openReadyForModel. While the flag is still true it opens
            // fightReadyPanel directly with no door transition, so clearing the flag before this
            // call would send it down the door path instead.
            OnClickBtEndless();
            //重置标记
            t_playerData.m_openReadyForModel = false;
        }

        // Needs both no sign panel and a previously stored date, so a visit with no stored date
        // never gets this popup. Example: with curLevelPoint 910006 and giftClose not "true", the
        // first qualifying visit only writes first_xinshou, and later visits open the
        // FRESH_GIFT_ID gift box.
        if(!_showSign&&t_lastLoginData!=string.Empty)
        {
            if(BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("curLevelPoint")>910005 && SDKManager.GetSDKManager().giftClose.CompareTo("true") != 0)
            {
                if(!PlayerPrefs.HasKey("first_xinshou"))
                {
                    //首次只记录标记
                    PlayerPrefs.SetInt("first_xinshou", 1);
                }
                else
                {
                    //1新手2特惠
                    SingleGiftInfo t_giftInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(FRESH_GIFT_ID);
                    DBSingleSign t_data=BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, t_giftInfo.m_id);

                    // The popup opens unless m_buyTime and m_isSigned are both true.
                    if(!t_giftInfo.m_buyTime||!t_data.m_isSigned)
                    {
                        //开启礼包弹窗
                        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", t_giftInfo);
                        SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面点击新手礼包");
                    }
                }
            }
        }

        //显示超值礼包
        SingleGiftInfo t_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(HERO_GIFT_ID);
        DBSingleSign t_sign=BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, t_info.m_id);
        // Each gift button is hidden only when its config has m_buyTime and its sign record is
        // signed. changeGiftState repeats these three checks after a payment and must be kept in
        // step with them.
        if(t_info.m_buyTime&&t_sign.m_isSigned)
        {
            m_btGift2.gameObject.SetActive(false);
        }
        else
        {
            m_btGift2.gameObject.SetActive(true);
        }

        //显示少女之心礼包
        t_info=BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(6);
        t_sign=BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, t_info.m_id);
        if(t_info.m_buyTime&&t_sign.m_isSigned)
        {
            m_btGift3.gameObject.SetActive(false);
        }
        else
        {
            m_btGift3.gameObject.SetActive(true);
        }

        //显示魔焰狂刀
        t_info=BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(9);
        t_sign=BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, t_info.m_id);
        if(t_info.m_buyTime&&t_sign.m_isSigned)
        {
            m_weaponGift.gameObject.SetActive(false);
        }
        else
        {
            m_weaponGift.gameObject.SetActive(true);
        }
    }

    //-------------------------动画------------------------
    void PlayBtAni()
    {
        // Only m_btLevel's x scale decides the direction. Example: growing from 1.0 by 0.0007, it
        // reaches 1.0203 after 29 frames, the flag flips, and it shrinks for 58 frames to about
        // 0.9797. m_btEndless takes the same steps the opposite way, so starting from 1.0 it is at
        // 0.9797 at the first turn.
        if (_trfBtLevel.localScale.x >= _maxScale)
        {
            _isBtLevelUp = false;
        }
        else if (_trfBtLevel.localScale.x <= _minScale)
        {
            _isBtLevelUp = true;
        }

        if (_isBtLevelUp)
        {
            _curBtLevelScale = _trfBtLevel.localScale;
            _trfBtLevel.localScale = _curBtLevelScale + Vector3.one * _aniSpeed;

            _curBtEndlessScale = _trfBtEndless.localScale;
            _trfBtEndless.localScale = _curBtEndlessScale - Vector3.one * _aniSpeed;
        }
        else
        {
            _curBtLevelScale = _trfBtLevel.localScale;
            _trfBtLevel.localScale = _curBtLevelScale - Vector3.one * _aniSpeed;

            _curBtEndlessScale = _trfBtEndless.localScale;
            _trfBtEndless.localScale = _curBtEndlessScale + Vector3.one * _aniSpeed;
        }
    }

    //判断是否解锁完毕并且显示tip
    public void SetFunUnlockAndTip()
    {
        // Once allFunUnlock is nonzero, FuncUnlock no longer runs from here, so button touch
        // states stop being set by this path. SetTipVisible still runs on every call.
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("allFunUnlock") == 0)
        {
            //真正解锁功能
            FuncUnlock();
        }
        SetTipVisible();
    }

    //设置TIP红点的值
    private void SetTipVisible()
    {
        // The boss dot needs the mode unlocked and m_battleBossCurBlood above zero. The lucky dot
        // is only set true here, when neither free timer is running, and this method never clears
        // it. The limit and activity flags are not computed here, only applied.
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("unlockForBoss") != 0
            &&BaseAllSceneSingleton<PlayerData>.GetInstance().m_battleBossCurBlood>0)
        {
            BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForBoss = true;
        }
        else
        {
            BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForBoss = false;
        }

        if (!BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starFreeTimer 
            && !BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetFreeTimer)
        {
            BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForLucky = true;
        }

        BaseAllSceneSingleton<TipMgr>.GetInstance().SetTipVisible(m_tipForLimit, ButtonType.bt_material);
        BaseAllSceneSingleton<TipMgr>.GetInstance().SetTipVisible(m_tipForBoss, ButtonType.bt_boss);
        BaseAllSceneSingleton<TipMgr>.GetInstance().SetTipVisible(m_tipForLucky, ButtonType.bt_lucky);
        BaseAllSceneSingleton<TipMgr>.GetInstance().SetTipVisible(m_tipForActivity, ButtonType.bt_activity);
    }

    //设置当前出战英雄序列
    void SetHeroQueue(int heroId)
    {
        // HandleGoToUnlockHero relies on the fighting hero id being written before ResetHero runs.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId = heroId;
        m_heroScroll.ResetHero();
    }

    //---------------------英雄已拥有检测--------------------
    /// <summary>
    /// 当前英雄有没有拥有
    /// </summary>
    public bool CurHeroCanFight
    {
        get
        {
            // Evaluated on every access, so it reflects the ownership record at the moment of the
            // click.
            return BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.hasOwnHero(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId);
        }
    }

    //------------------------功能解锁-------------------------

    void FuncUnlock()
    {
        // Unlike SetFuncUnlockState, this pass saves the unlock and tip-opened flags and collects
        // one message per newly announced mode, in the order boss, endless, limit.
        List<string> t_tips = new List<string>();

//-----------------boss--------------
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("unlockForBoss") == 0)
        {
            //默认设置
            BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForBoss = false;
            // Every locked mode starts disabled, and EnableTouch(true, false) below undoes that
            // only when the configured unlock level is passed.
            m_btBoss.EnableTouch(false, true);

            SingleFuncUnlockInfo t_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libFuncUnlock.GetInfoByType(BattleModel.BATTLE_BOSS);
            if (BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.IsPassLevelByName(t_info.m_unlockLevel))
            {
                m_btBoss.EnableTouch(true, false);
                t_tips.Add("恭喜解锁魔王模式");
                BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForBoss = true;

                // Both flags are written together so the else branch on a later pass does not
                // announce the same unlock again.
                BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("unlockForBoss", 1);
                BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("tipForBossOpened", 1);
            }
        }
        else
        {
            //如果解锁，但是依然有TIP(过关时解锁)
            if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("tipForBossOpened") == 0)
            {
                // Covers a mode already unlocked while tipForBossOpened is still 0. Its message is
                // queued once and the flag set, so later passes stay silent.
                t_tips.Add("恭喜解锁魔王模式");
                BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForBoss = true;
                BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("tipForBossOpened", 1);
            }
            m_btBoss.EnableTouch(true, false);
        }

//---------------------endless------------------
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("unlockForEndless") == 0)
        {
            //默认设置
            m_btEndless.EnableTouch(false, true);

            // Endless has no tip-opened flag and no red dot. Because Start writes unlockForEndless
            // before InitView, this locked branch is skipped in this scene.
            SingleFuncUnlockInfo t_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libFuncUnlock.GetInfoByType(BattleModel.BATTLE_ENDLESS);
            if (BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.IsPassLevelByName(t_info.m_unlockLevel))
            {
                m_btEndless.EnableTouch(true, false);
                t_tips.Add("恭喜解锁无尽模式");
                BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("unlockForEndless", 1);
            }
        }
        else
        {
            m_btEndless.EnableTouch(true, false);
        }

//---------------------limited-----------------
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("unlockForLimit") == 0)
        {
            //默认设置
            BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForLimit = false;
            m_btLimit.EnableTouch(false, true);

            SingleFuncUnlockInfo t_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libFuncUnlock.GetInfoByType(BattleModel.BATTLE_LIMIT);
            if (BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.IsPassLevelByName(t_info.m_unlockLevel))
            {
                m_btLimit.EnableTouch(true, false);
                t_tips.Add("恭喜解锁限时模式");
                BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForLimit = true;

                BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("unlockForLimit", 1);
                BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("tipForLimitOpened", 1);
            }
        }
        else
        {
            //如果解锁，但是依然有TIP
            if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("tipForLimitOpened") == 0)
            {
                t_tips.Add("恭喜解锁限时模式");
                BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForLimit = true;
                BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("tipForLimitOpened", 1);
            }
            m_btLimit.EnableTouch(true, false);
        }

        //是否弹出解锁框
        if (t_tips.Count > 1)
        {
            // Example with three tips: the first box opens now, leaving two in the list; each
            // closeMsgBox event opens the next; after the third close there is nothing left.
            MsgBox.Create(t_tips[0], _fontSize, MsgBtType.bt_sure);
            t_tips.RemoveAt(0);

            // The handler keeps a reference to t_tips after FuncUnlock returns. Once the list is
            // empty, further close events do nothing; OnDestroy removes it.
            _dgtCloseMsgBox = delegate (object obj)
                {
                    if (t_tips.Count > 0)
                    {
                        MsgBox.Create(t_tips[0], _fontSize, MsgBtType.bt_sure);
                        t_tips.RemoveAt(0);
                    }
                };
            BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("closeMsgBox", _dgtCloseMsgBox);
        }
        else if (t_tips.Count == 1)
        {
            // A single tip needs no close handler.
            MsgBox.Create(t_tips[0], _fontSize, MsgBtType.bt_sure);
        }

        //更新标签
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("unlockForBoss") != 0 &&
            BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("unlockForEndless") != 0 &&
            BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("unlockForLimit") != 0
        )
        {
            // allFunUnlock is set only when all three unlock flags read nonzero after this pass,
            // and from then on SetFunUnlockAndTip skips FuncUnlock.
            BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("allFunUnlock", 1);
        }
    }

    /// <summary>
    /// Repeats FuncUnlock's per-mode checks for button touch and the boss and limit dots, but
    /// writes no PlayerData flags and queues no messages. The announcements therefore stay pending
    /// for a later FuncUnlock pass.
    /// </summary>
    void SetFuncUnlockState()
    {
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("unlockForBoss") == 0)
        {
            //默认设置
            BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForBoss = false;
            m_btBoss.EnableTouch(false, true);

            SingleFuncUnlockInfo t_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libFuncUnlock.GetInfoByType(BattleModel.BATTLE_BOSS);
            if (BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.IsPassLevelByName(t_info.m_unlockLevel))
            {
                m_btBoss.EnableTouch(true, false);
                BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForBoss = true;
            }
        }
        else
        {
            //如果解锁，但是依然有TIP(过关时解锁)
            if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("tipForBossOpened") == 0)
            {
                BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForBoss = true;
            }
            m_btBoss.EnableTouch(true, false);
        }

        if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("unlockForEndless") == 0)
        {
            //默认设置
            m_btEndless.EnableTouch(false, true);

            SingleFuncUnlockInfo t_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libFuncUnlock.GetInfoByType(BattleModel.BATTLE_ENDLESS);
            if (BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.IsPassLevelByName(t_info.m_unlockLevel))
            {
                m_btEndless.EnableTouch(true, false);
            }
        }
        else
        {
            m_btEndless.EnableTouch(true, false);
        }
        //------------limit
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("unlockForLimit") == 0)
        {
            //默认设置
            BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForLimit = false;
            m_btLimit.EnableTouch(false, true);

            SingleFuncUnlockInfo t_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libFuncUnlock.GetInfoByType(BattleModel.BATTLE_LIMIT);
            if (BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.IsPassLevelByName(t_info.m_unlockLevel))
            {
                m_btLimit.EnableTouch(true, false);
                BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForLimit = true;
            }
        }
        else
        {
            //如果解锁，但是依然有TIP
            if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("tipForLimitOpened") == 0)
            {
                BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForLimit = true;
            }
            m_btLimit.EnableTouch(true, false);
        }
    }

//-------------------------进入非主页面-----------------------
    public void OnClickBtLevel()
    {
        // Level mode has no unlock check; only hero ownership gates it.
        SDKManager.GetSDKManager().TDGAAddEvent("选择关卡模式(NEW)");
        if (!CurHeroCanFight)
        {
            print(m_heroScroll.m_curHeroItem.m_heroInfo.m_id);
            if (SDKManager.GetSDKManager().giftClose.CompareTo("true") != 0)
            {
                // With giftClose not "true", an unowned hero leads to a purchase. Hero 100003
                // sends gift pay id "5" and hero 100004 gift pay id "6" through GiftMgr; any other
                // hero sends shop pay id "105" through PAY_REQUEST.
                if (m_heroScroll.m_curHeroItem.m_heroInfo.m_id == 100003)  //趣味英雄
                {
                    PayData t_data = new PayData();
                    t_data._payType = PayType.Pay_Gift;
                    t_data._payId = "5";
                    BaseAllSceneSingleton<GiftMgr>.GetInstance().SendBuyMsg(t_data);
                }
                else if (m_heroScroll.m_curHeroItem.m_heroInfo.m_id == 100004)//攻击英雄
                {
                    PayData t_data = new PayData();
                    t_data._payType = PayType.Pay_Gift;
                    t_data._payId = "6";
                    BaseAllSceneSingleton<GiftMgr>.GetInstance().SendBuyMsg(t_data);
                }
                else
                {
                    PayData t_data = new PayData();
                    t_data._payType = PayType.Pay_Shop;
                    t_data._payId = "105";
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_REQUEST", t_data);
                }
            }
            else
            {
                // The method group binds to the m_curHeroItem instance current when the box is
                // created. The call button therefore summons that item even if the selection
                // changes before it is pressed.
                MsgBox.Create("出战英雄还未拥有,请立即召唤", _fontSize, MsgBtType.bt_call,
                    m_heroScroll.m_curHeroItem.OnClickBtCall);
            }

        }
        else
        {
            // Scrolling is turned off before the door closes and is not turned back on in this
            // method.
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;

            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close",
                delegate ()
                {
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_LEVEL;
                    //跳转到SelectLevel，需复杂加载
                    if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_tempLoadByMain)
                    {
                        // The flag is cleared before loading, so only the first entry while it is
                        // set preloads SelectLevel's resources through LoadMutilRes. Later entries
                        // load the scene directly.
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_tempLoadByMain = false;
                        List<LoadRequest> t_requsetList = GameTool.GetLoadRequestList("SelectLevel");
                        BaseAllSceneSingleton<ResMgr>.GetInstance().LoadMutilRes(t_requsetList, null,
                            delegate ()
                            {
                                BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("SelectLevel");
                            }
                        );
                    }
                    else
                    {
                        BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("SelectLevel");
                    }
                }
            );
        }
    }

    public void OnClickBtEndless()
    {
        // Checks run in this order: unlock flag, then hero ownership, then either a door
        // transition or, when m_openReadyForModel is already set, the panel directly.
        SDKManager.GetSDKManager().TDGAAddEvent("选择无尽模式(NEW)");
        //解锁否
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("unlockForEndless") == 0)
        {
            SingleFuncUnlockInfo t_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libFuncUnlock.GetInfoByType(BattleModel.BATTLE_ENDLESS);
            // The prompt shows the unlock level from the func-unlock table at font size 50.
            string t_tip = "无尽模式未解锁,需要通过第 " + t_info.m_unlockLevel + " 关";
            MsgBox.Create(t_tip, 50, MsgBtType.bt_sure);
            return;
        }

        if (!CurHeroCanFight)
        {
            MsgBox.Create("出战英雄还未拥有,请立即召唤", _fontSize, MsgBtType.bt_call,
                m_heroScroll.m_curHeroItem.OnClickBtCall);
        }
        else
        {
            //动画开始
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;

            if (!BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel)
            {
                // The door closes, the panel is built and shown behind it, and the door opens
                // again in the same callback.
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close",
                    delegate ()
                    {
                        //显示战斗准备界面
                        List<SingleToolStoreInfo> t_list = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolStoreInfo.GetInfoListByUseRange(useRangeType.endless);
                        Dictionary<string, System.Object> t_dic = new Dictionary<string, System.Object>();
                        t_dic.Add("list", t_list);
                        // Both branches build the same three-key dictionary from level config 4
                        // and the endless tool list, and the two copies must be kept identical.
                        SingleLevelInfo t_level = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByID(4);
                        t_dic.Add("power", t_level.m_power);
                        t_dic.Add("restrict", t_level.m_restrict);
                        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("fightReadyPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, t_dic);
                        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "open");
                    }
                );
            }
            else
            {
                //显示战斗准备界面
                List<SingleToolStoreInfo> t_list = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolStoreInfo.GetInfoListByUseRange(useRangeType.endless);
                Dictionary<string, System.Object> t_dic = new Dictionary<string, System.Object>();
                t_dic.Add("list", t_list);
                SingleLevelInfo t_level = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByID(4);
                t_dic.Add("power", t_level.m_power);
                t_dic.Add("restrict", t_level.m_restrict);
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("fightReadyPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, t_dic);
            }
        }
    }

    //一键跳过引导
    public void onClickJumpGuide()
    {
        // Sets the guide to step 115, the same step that makes Start hide m_JumpGuideBt, so the
        // button stays hidden on later visits too.
        GuideManager.GetInstance().SetNextStep(115);
        GuideManager.GetInstance().UpdateGuideStep();
        GuideManager.GetInstance().updateStep ();
        m_JumpGuideBt.SetActive(false);
        SDKManager.GetSDKManager().TDGAAddEvent("点击一键跳过引导(NEW)", "地点", "主界面");
    }

    /// <summary>
    /// Same checks as OnClickBtBoss. After the door closes, BattleLimit is loaded with false as the
    /// second LoadScene argument, whereas SelectLevel is loaded with the one-argument form.
    /// </summary>
    public void OnClickBtLimit()
    {
        //解锁否
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("unlockForLimit") == 0)
        {
            SingleFuncUnlockInfo t_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libFuncUnlock.GetInfoByType(BattleModel.BATTLE_LIMIT);
            string t_tip = "限时模式未解锁,需要通过第 " + t_info.m_unlockLevel + " 关";
            MsgBox.Create(t_tip, 50, MsgBtType.bt_sure);
            return;
        }

        //英雄有无
        if (!CurHeroCanFight)
        {
            MsgBox.Create("出战英雄还未拥有,请立即召唤", _fontSize, MsgBtType.bt_call,
                m_heroScroll.m_curHeroItem.OnClickBtCall);
        }
        else
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close",
                delegate ()
                {
                    //进入限时模式
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleLimit", false);
                }
            );
        }
    }

    public void OnClickBtBoss()
    {
        //解锁否
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("unlockForBoss") == 0)
        {
            SingleFuncUnlockInfo t_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libFuncUnlock.GetInfoByType(BattleModel.BATTLE_BOSS);
            string t_tip = "魔王模式未解锁,需要通过第 " + t_info.m_unlockLevel + " 关";
            MsgBox.Create(t_tip, 50, MsgBtType.bt_sure);
            return;
        }

        //英雄有无
        if (!CurHeroCanFight)
        {
            MsgBox.Create("出战英雄还未拥有,请立即召唤", _fontSize, MsgBtType.bt_call,
                m_heroScroll.m_curHeroItem.OnClickBtCall);
        }
        else
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close",
                delegate ()
                {
                    //进入魔王模式
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleBoss", false);
                }
            );

        }
    }

    /// <summary>
    /// No unlock check and no change to m_canScroll before the door transition.
    /// </summary>
    public void OnClickBtPower()
    {
        if (!CurHeroCanFight)
        {
            MsgBox.Create("出战英雄还未拥有,请立即召唤", _fontSize, MsgBtType.bt_call, m_heroScroll.m_curHeroItem.OnClickBtCall);
        }
        else
        {
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close",
                delegate ()
                {
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattlePower", false);
                }
            );
        }
    }

    public void OnClickBtGift()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        // The door used here is on this object's parent rather than m_goCurScene's parent, and it
        // is not reopened after giftPanel is shown.
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(gameObject.transform.parent, "close",
                delegate ()
                {
                    //弹出首冲礼包界面
                    BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("giftPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform);
                }
            );
    }

    //进入商城界面
    public void OnClickBtShop()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
         {
             BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("shopPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, ShopType.SHOP_GIFT);
         });
    }

    //跳转到法器界面
    public void OnClickBtWeaponUp()
    {
        // The door is on m_goCurScene itself, not on its parent as in most handlers.
        // OnClickBtWeapon does the same.
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "close",
            delegate ()
            {
                BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("WeaponSelect", false);
            }
        );
    }

    public void OnClickBtLucky()
    {
        SDKManager.GetSDKManager().TDGAAddEvent("玩家打开抽奖界面");
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close",
            delegate ()
            {
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("luckyBoxPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform);
                // Closing, showing the panel and reopening all happen in one callback, so the
                // panel appears while the door is shut.
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "open");
            }
        );
    }

    public void OnClickBtActivity()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
         {
             BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("activityPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform);
             BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "open");
         });
    }

    private void HandlePaySuccess(object obj)
    {
        // Invoke takes the method name as a string, so renaming changeGiftState breaks this call
        // without a compile error. The refresh runs one second after the payment message.
        Invoke("changeGiftState",1f);
    }

    /// <summary>
    /// Repeats the three gift-button visibility checks from the end of InitView against the current
    /// purchase and sign records.
    /// </summary>
    public void changeGiftState()
    {
        //显示超值礼包
        SingleGiftInfo t_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(HERO_GIFT_ID);
        DBSingleSign t_sign=BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, t_info.m_id);
        if(t_info.m_buyTime&&t_sign.m_isSigned)
        {
            m_btGift2.gameObject.SetActive(false);
        }
        else
        {
            m_btGift2.gameObject.SetActive(true);
        }

        //显示忍小瞄礼包
        t_info=BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(6);
        t_sign=BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, t_info.m_id);
        if(t_info.m_buyTime&&t_sign.m_isSigned)
        {
            m_btGift3.gameObject.SetActive(false);
        }
        else
        {
            m_btGift3.gameObject.SetActive(true);
        }

        //显示魔焰狂刀
        t_info=BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(9);
        t_sign=BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, t_info.m_id);
        if(t_info.m_buyTime&&t_sign.m_isSigned)
        {
            m_weaponGift.gameObject.SetActive(false);
        }
        else
        {
            m_weaponGift.gameObject.SetActive(true);
        }
    }

    //每日特惠
    public void OnClickNewGift()
    {
        //黑包向服务器发送请求，白包等于打开礼包弹窗
        if (SDKManager.GetSDKManager().giftClose.CompareTo("true") != 0)
        {
            // Pay id "1" is the same gift as FRESH_GIFT_ID, which the other branch opens as a gift
            // box.
            PayData t_data = new PayData();
            t_data._payType = PayType.Pay_Gift;
            t_data._payId = "1";
            BaseAllSceneSingleton<GiftMgr>.GetInstance().SendBuyMsg(t_data);
        }
        else
        {
            SingleGiftInfo t_giftInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(FRESH_GIFT_ID);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", t_giftInfo);
            SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面点击特惠礼包");
        }
    }

    //"魔焰狂刀"
    public void OnClickWeaponGift()
    {
        //黑包向服务器发送请求，白包等于打开礼包弹窗
        if (SDKManager.GetSDKManager().giftClose.CompareTo("true") != 0)
        {
            // Pay id "9" and gift config 9 are the same gift in both branches. GiftBox.whereInto
            // is set only in the popup branch.
            SDKManager.GetSDKManager().TDGAAddEvent("主界面魔焰狂刀(NEW)", "类型", "黑包点击icon");
            PayData t_data = new PayData();
            t_data._payType = PayType.Pay_Gift;
            t_data._payId = "9";
            BaseAllSceneSingleton<GiftMgr>.GetInstance().SendBuyMsg(t_data);
        }
        else
        {
            SDKManager.GetSDKManager().TDGAAddEvent("主界面魔焰狂刀(NEW)", "类型", "白包点击icon");
            SingleGiftInfo t_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(9);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", t_info);
            GiftBox.whereInto="主界面";
        }
    }

    public void OnClickBtGift1()
    {
        //黑包向服务器发送请求，白包直接打开奖励界面
        if (SDKManager.GetSDKManager().giftClose.CompareTo("true") != 0)
        {
            // This button uses the shop path: shop pay id "105" through PAY_REQUEST, or a
            // FastBuyBox built from libShopInfo.getBestDiamond in the popup branch.
            SDKManager.GetSDKManager().TDGAAddEvent("主界面砖石大礼包(NEW)", "类型", "黑包点击icon");
            PayData t_data = new PayData();
            t_data._payType = PayType.Pay_Shop;
            t_data._payId = "105";
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_REQUEST", t_data);
        }
        else
        {
            SDKManager.GetSDKManager().TDGAAddEvent("主界面砖石大礼包(NEW)", "类型", "白包点击icon");
            SingleShopInfo t_giftInfo =BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
            FastBuyBox.Create("Prefab/shop/",t_giftInfo, "fastBuyBox");
            FastBuyBox.whereInto="主界面砖石大礼包";
        }

    }

    //"超值礼包"
    public void OnClickBtGift2()
    {
        //黑包向服务器发送请求，白包等于打开礼包弹窗
        if (SDKManager.GetSDKManager().giftClose.CompareTo("true") != 0)
        {
            SDKManager.GetSDKManager().TDGAAddEvent("主界面至尊礼包(NEW)", "类型", "黑包点击icon");
            PayData t_data = new PayData();
            t_data._payType = PayType.Pay_Gift;
            // Convert.ToString(HERO_GIFT_ID, 10) formats 5 in base 10, giving "5", the same id
            // OnClickBtLevel sends for hero 100003.
            t_data._payId = Convert.ToString(HERO_GIFT_ID,10);
            BaseAllSceneSingleton<GiftMgr>.GetInstance().SendBuyMsg(t_data);
        }
        else
        {  
            SDKManager.GetSDKManager().TDGAAddEvent("主界面至尊礼包(NEW)", "类型", "白包点击icon");
            SingleGiftInfo t_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(HERO_GIFT_ID);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", t_info);
            GiftBox.whereInto="主界面";
            if (_curGift2_ID == FRESH_GIFT_ID)
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面点击新手礼包");
            }
        }
    }

    //"限时促销""少女之心"
    public void OnClickBtGift3()
    {
        //黑包向服务器发送请求，白包等于打开礼包弹窗
        if (SDKManager.GetSDKManager().giftClose.CompareTo("true") != 0)
        {
            SDKManager.GetSDKManager().TDGAAddEvent("主界面忍小瞄礼包(NEW)", "类型", "黑包点击icon");
            PayData t_data = new PayData();
            t_data._payType = PayType.Pay_Gift;
            // Gives "6". Gift config 6 also decides m_btGift3's visibility in InitView and
            // changeGiftState.
            t_data._payId = Convert.ToString(6,10);
            BaseAllSceneSingleton<GiftMgr>.GetInstance().SendBuyMsg(t_data);
        }
        else
        {
            SDKManager.GetSDKManager().TDGAAddEvent("主界面忍小瞄礼包(NEW)", "类型", "白包点击icon");
            SingleGiftInfo t_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(6);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", t_info);
            GiftBox.whereInto="主界面";
            if (_curGift2_ID == FRESH_GIFT_ID)
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面点击新手礼包");
            }
        }
    }

    //限时礼包
    public void OnClickBtTimeLimitedGift()
    {
        // A non-null list is assumed to hold at least one entry, and only its first gift is
        // opened.
        List<DBSingleGift> t_list = BaseAllSceneSingleton<GiftMgr>.GetInstance().GetActiveTimeLimitedGiftDBList();
        if (t_list != null)
        {
            SingleGiftInfo t_giftInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(t_list[0].m_id);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", t_giftInfo);
            SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面点击限时礼包");
        }
    }

    //跳转到排行榜
    public void OnClickBtRank()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
         {
             BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("rankListPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform);
             BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "open");
         });
    }

    //更多游戏
    public void OnClickBtMoreGame()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
        }
    }

    public void onClickBtAbout()
    {
        about.SetActive(true);
    }

//---------------------跳转界面-----------------------
    public void OnClickForScroll()
    {
        // Turns on mouse scrolling, which Start leaves off.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScrollByMouse = true;
    }

    //跳转至装备界面
    public void OnClickBtWeapon()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "close",
            delegate ()
            {
                BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("WeaponSelect", false);
            }
        );
    }

    //跳转至英雄强化界面
    public void OnClickHeroItem()
    {
        //若不能上下滑动，则不能进入强化界面
        if (!BaseAllSceneSingleton<PlayerData>.GetInstance().m_canClickHero)
        {
            return;
        }

        // While the guide is active at step 50, a hero click also locks scrolling, even when the
        // click turns out to be a drag.
        if (GuideManager.GetInstance().IsGuideActive() && GuideManager.GetInstance().GetCurStep() == 50)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        }
        _v3Up = Input.mousePosition;

        // A tap must stay strictly within 5 pixels on both axes. Example: down at (100,200) and up
        // at (104,197) opens HeroInfo, but up at (105,200) does not, because 105 < 105 is false.
        if ((_v3Up.x > _v3Down.x - 5) && (_v3Up.x < (_v3Down.x + 5))
            && (_v3Up.y > _v3Down.y - 5) && ((_v3Up.y < _v3Down.y + 5)))
        {
            // HeroInfo opens only when SceneMgr's m_nextScene is Main, and Main is recorded as
            // m_rootScene before loading.
            if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "Main")
            {
                BaseAllSceneSingleton<SceneMgr>.GetInstance().m_rootScene = "Main";
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "close",
                    delegate ()
                    {
                        BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("HeroInfo", false);
                    });
            }
        }
    }

    /// <summary>
    /// Calls the base handler first, then logs the analytics event with its type. The gold and
    /// diamond handlers differ only in that type.
    /// </summary>
    public void OnClickBtPlusPower()
    {
        base.OnClickBtPlusPower();
        SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面点最上面的体力、金币和钻石", "类型", "体力");
    }

    public void OnClickBtPlusGold()
    {
        base.OnClickBtPlusGold();
        SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面点最上面的体力、金币和钻石", "类型", "金币");
    }

    public void OnClickBtPlusDiamond()
    {
        base.OnClickBtPlusDiamond();
        SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面点最上面的体力、金币和钻石", "类型", "钻石");
    }

    /// <summary>
    /// Removes the three handlers registered in InitListener and the unlock tips' one, so that
    /// MSGCenter does not call into a destroyed scene.
    /// </summary>
    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("closeMsgBox", _dgtCloseMsgBox);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateTip", HandleUpdateTip);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("gotoUnlockHero", HandleGoToUnlockHero);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_SUCCESS", HandlePaySuccess);
    }
}
