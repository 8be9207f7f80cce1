/*
 * Drives the battle HUD. Each frame, Update copies score, meter, coins and energy from BattleData
 * into the UI and runs the combo timers. Awake subscribes handlers to MSGCenter messages; these
 * show or hide layers, bars, tool buttons and reward panels, and Start schedules timed pop-ups.
 * The end-of-level flow starts in ShowWinReward, which rolls a card, gift or no reward. Each later
 * BATTLE_END_REWARD_OVER message then moves WinRewardOver one step further. The tool click
 * handlers and OnPaySuccess share BattleData.preTool, so a purchase finished after a click with
 * too few diamonds applies the tool that was clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleUITxt : MonoBehaviour {
    private Transform myTransform;

    public Text Score;
    public Text Meter;
    public Text Coin;
    public Text Combo;
    public Text Combo1;
    public Animator ComboAnim;
    public Animator ComboAnim1;
    public Image RushProgress;
    public Image EnergyProgress;
    public GameObject RewardGood;
    public GameObject RewardDia;
    /// <summary>
    /// ShowWinReward sets this to 1 when a card or gift is rolled and to 0 otherwise. WinRewardOver
    /// serves reward steps while winRewardCount stays at or below it.
    /// </summary>
    public int RewardCount = 2;
    /// <summary>
    /// Diamond price of the rush tool, taken in OnClickRush or, after a purchase, in OnPaySuccess.
    /// </summary>
    public int RushPrice = 10;
    public int ShieldPrice = 5;
    public int BigPrice = 10;
    public GameObject leftHandlerTip;
    public GameObject rightHandlerTip;
    public GameObject leftUpHandlerTip;
    public GameObject rightUpHandlerTip;
    public GameObject RushBtn;
    public GameObject PauseLayer;
    public GameObject CounterLayer;
    public GameObject ReviveLayer;
    public GameObject InviteLayer;
    public Button SkillBtn;
    public GameObject buyPop;
    public GameObject rushTool;
    public GameObject shieldTool;
    public GameObject skillTool;
    public GameObject singleReward;
    public GameObject singleReward2;
    public GameObject singleReward3;
    public GameObject singleReward4;
    public GameObject beginReward;
    public GameObject midReward;
    public GameObject cardGroup;
    public GameObject bossblood;
    public GameObject powerblood;
    public GameObject timebar;
    public GameObject canvas;
    /// <summary>
    /// Seconds the combo animation has been playing. 0 means ComboOne may start it again, and
    /// Update resets it to 0 once it passes 0.5 s.
    /// </summary>
    private float animCounter = 0.0f;

    // combo
    private float comboCounter = 2.0f; 
    /// <summary>
    /// Length in seconds of the combo window. comboCounter starts at 2.0, above this, so no combo
    /// is shown before the first hit.
    /// </summary>
    private float comboTime = 1.0f;
    /// <summary>
    /// Hits in the current combo. It is raised by ComboOne and cleared by Update when the window
    /// runs out.
    /// </summary>
    private int combo;
    /// <summary>
    /// Countdown to the next slow-down message in ComboSlowCase. ComboOne refills it to
    /// comboOverTime on every combo hit above 1.
    /// </summary>
    private float comboOverCounter = 0.5f;
    private float comboOverTime = 0.5f;
    /// <summary>
    /// Counts ShowWinReward plus each served reward step. With RewardCount 1, ShowWinReward brings
    /// it to 1, the first WinRewardOver serves the reward and makes it 2, and the next call ends
    /// the level.
    /// </summary>
    private int winRewardCount;

    void Start() {
        myTransform = transform;
        // CompareTo returns nonzero when giftClose is anything other than the exact string "true".
        // Both the opening gift and the later middle gift therefore need the gift switch not set
        // and a current point other than 1.
        if (SDKManager.GetSDKManager().giftClose.CompareTo("true") != 0 && (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName != 1)) {            
            beginReward.SetActive(true);
            // Invoke delays run on scaled game time, so the 30, 20, 25 and 8 second pop-ups count
            // time since Start at the current time scale.
            Invoke("showMiddleGift", 30f);
        }
        Invoke("showRewardGold", 20f);
        Invoke("showRewardDia", 25f);
        Invoke("hideRightHand", 8f);
    }

    public void showMiddleGift() {
        // Gift 1's config and its sign record decide the middle gift. The panel shows when either
        // the gift's m_buyTime flag or the record's m_isSigned flag is false, so it is skipped
        // only when both are true.
        SingleGiftInfo gift = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(1);
        DBSingleSign sign = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, gift.m_id);
        if (!gift.m_buyTime || !sign.m_isSigned) {
            midReward.SetActive(true);
        }
    }

    public void showRewardGold() {
        RewardGood.SetActive(true);
    }

    public void showRewardDia() {
        RewardDia.SetActive(true);
    }

    public void hideRightHand() {
        rightHandlerTip.SetActive(false);
    }

    public void hideLeftUpHand() {
        leftUpHandlerTip.SetActive(false);
    }

    void Awake() {
        // Registering in Awake puts the handlers in place before any Start runs, so messages sent
        // from other objects' Start are caught. Each handler casts its payload, so the sender must
        // pass the exact boxed type: bool, float or int, as each cast shows.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("CtrlSpeedEff", CtrlRushPregress);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("CtrlRushProgress", ProgressCtrl);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("ShowRushButton", ShowRushButton);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("HIDE_RUSN_BUTTON", HideRushButton);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("ComboOne", ComboOne);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("ShowGamePause", ShowGamePause);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("ShowRevive", ShowRevive);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("ShowInvite", ShowInvite);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("ShowCountDown", ShowCountDownMsg);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("SHOW_BOSS", ShowBoss);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("SHOW_TIMEBAR", ShowTimeBar);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("SHOW_CHACLABAR", ShowPowerBar);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("SHOW_HEROINFO", ShowHeroInfo);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("SHOW_SKILL_BTN", ShowSkillVirtual);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("SHOW_WINREWARD", ShowWinReward);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("BATTLE_END_REWARD_OVER", WinRewardOver);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("BATTLE_BEGIN_REWARD_OVER", BeginRewardOver);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("REMOVE_BUYPOP", ResumeAndRemoveBuyPop);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("ENABLE_DIECAMERA", DieEff);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_SUCCESS", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("OVER_PAUSE_CAMERA", OverPauseCamera);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("showLifeTip",HandleLifeTipEvent); 
    }

    void OnDisable() {
        // Removes the same message and handler pairs that Awake added, so a disabled HUD gets no
        // more calls.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("CtrlSpeedEff", CtrlRushPregress);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("CtrlRushProgress", ProgressCtrl);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("ShowRushButton", ShowRushButton);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("HIDE_RUSN_BUTTON", HideRushButton);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("ComboOne", ComboOne);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("ShowGamePause", ShowGamePause);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("ShowRevive", ShowRevive);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("ShowInvite", ShowInvite);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("ShowCountDown", ShowCountDownMsg);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("SHOW_BOSS", ShowBoss);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("SHOW_TIMEBAR", ShowTimeBar);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("SHOW_CHACLABAR", ShowPowerBar);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("SHOW_HEROINFO", ShowHeroInfo);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("SHOW_SKILL_BTN", ShowSkillVirtual);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("SHOW_WINREWARD", ShowWinReward);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("BATTLE_END_REWARD_OVER", WinRewardOver);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("BATTLE_BEGIN_REWARD_OVER", BeginRewardOver);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("REMOVE_BUYPOP", ResumeAndRemoveBuyPop);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("ENABLE_DIECAMERA", DieEff);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_RESULT_SUCCESS", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("OVER_PAUSE_CAMERA", OverPauseCamera);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("showLifeTip", HandleLifeTipEvent);
    }

    void Update() {
        // Refreshed every frame from BattleData. The meter value is truncated to an int before
        // display, so 12.9 shows as 12.
        Score.text = BattleData.GetInstance().GetTotalScore().ToString();
        Meter.text = ((int)(BattleData.GetInstance().meter)).ToString();
        Coin.text = BattleData.GetInstance().coin.ToString();
        EnergyProgress.fillAmount = BattleData.GetInstance().GetEnergyPercent();

        // combo counter
        if (comboCounter < comboTime) {
            // Counts up from 0 after each ComboOne. If no hit arrives within comboTime, the else
            // branch ends the combo.
            comboCounter += Time.deltaTime;
        }
        else {
            // Dropping the combo to 0 also hides the whole combo group through the label's parent.
            combo = 0;
            Combo.transform.parent.gameObject.SetActive(false);
        }
        // While the combo is below BattleData's ComboLevel, ComboSlowCase runs each frame. This
        // includes the frames after the combo has been reset to 0.
        if (combo < BattleData.GetInstance().ComboLevel) {
            ComboSlowCase();
        }
        // combo anim counter
        if (animCounter > 0.5f) {
            // Stops both animators together after the animation has played for more than 0.5 s.
            // Resetting animCounter lets the next combo hit restart it.
            ComboAnim.SetBool("play", false);
            ComboAnim1.SetBool("play", false);
            animCounter = 0;
        }
        else if(ComboAnim.isInitialized && ComboAnim.GetBool("play")) {
            // The isInitialized check keeps GetBool from being called before the Animator is
            // ready.
            animCounter += Time.deltaTime;
        }
    }

    void FixedUpdate() {
    }

    void LateUpdate() {
    }

    public void CtrlRushPregress(object data) {
        // Payload must be a boxed bool. True shows the rush progress bar's parent object and false
        // hides it.
        bool state = (bool)data;
        if (state) {
            RushProgress.gameObject.transform.parent.gameObject.SetActive(true);
        }
        else {
            RushProgress.gameObject.transform.parent.gameObject.SetActive(false);
        }
    }

    public void ProgressCtrl(object data) {
        // Payload must be a boxed float used as the fill fraction, 0 to 1 for an Image fill.
        float recharge = (float)data;
        RushProgress.fillAmount = recharge;
    }

    public void ShowRushButton(object data) {
        int rushType = (int)data;
        RushBtn.SetActive(true);
        // The button is activated before RushType is set, and the int payload tells RushButton
        // which rush it triggers.
        RushBtn.GetComponent<RushButton>().RushType = rushType;
    }

    public void HideRushButton(object data) {
        RushBtn.SetActive(false);
    }

    public void ComboOne(object data) {
        // Each hit restarts the combo window. The label, animation and speed-up only happen from
        // the second hit on, so a single hit shows nothing.
        comboCounter = 0;
        combo++;
        if (combo > 1) {
            comboOverCounter = comboOverTime;
            Combo.transform.parent.gameObject.SetActive(true);
            Combo.text = combo.ToString();
            Combo1.text = combo.ToString();
            // combo anim
            if (!ComboAnim.GetBool("play") && animCounter == 0f) {
                // Starts only when not already playing and animCounter is back at 0. Hits during
                // the 0.5 s play time update the numbers without restarting the animation.
                ComboAnim.SetBool("play", true);
                ComboAnim1.SetBool("play", true);
            }
            // level speed case
            if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT) {
                // Only in BATTLE_LIMIT mode does the growing combo count go out as a LEVEL_SPEED
                // message.
                ComboSpeedCase(combo);
            }
        }
    }

    void ComboSpeedCase(int comb) {
        // Sends the positive combo count on LEVEL_SPEED. ComboSlowCase uses -1 on the same message
        // to slow down.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("LEVEL_SPEED", comb);
    }

    void ComboSlowCase() {
        // Outside BATTLE_LIMIT mode the combo never changes level speed.
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel != BattleModel.BATTLE_LIMIT) {
            return;
        }
        // Sends one LEVEL_SPEED -1 every comboOverTime seconds. With 0.5 s and a combo under
        // ComboLevel for 2 s, four slow-down messages go out.
        if (comboOverCounter <= 0) {
            comboOverCounter = comboOverTime;
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("LEVEL_SPEED", -1);
        }
        else {
            comboOverCounter -= Time.deltaTime;
        }
    }

    public void ShowGamePause(object data) {
        // The pause layer also hides the left-hand hint.
        leftHandlerTip.SetActive(false);
        PauseLayer.SetActive(true);
    }

    /// <summary>
    /// Same steps as ShowCountDownMsg, without a message argument, so it can be called directly.
    /// </summary>
    public void ShowCountDown() {
        CounterLayer.SetActive(true);
        PauseLayer.SetActive(false);
        // Resets CountDown's counter to 0 each time the layer opens, so every countdown starts
        // over.
        CounterLayer.GetComponent<CountDown>().Count = 0;
    }

    public void ShowCountDownMsg(object data) {
        CounterLayer.SetActive(true);
        PauseLayer.SetActive(false);
        CounterLayer.GetComponent<CountDown>().Count = 0;
    }

    public void ShowRevive(object data) {
        ReviveLayer.SetActive(true);
    }

    public void ShowInvite(object data) {
        InviteLayer.SetActive(true);
    }

    public void ShowBoss(object data) {
        // The boss health bar is loaded only in BATTLE_BOSS mode. The new object replaces the
        // bossblood reference that DieEff and OverPauseCamera toggle.
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel != BattleModel.BATTLE_BOSS) {
            return;
        }
        Object bloodPd = Resources.Load("Prefab/boss/bossblood");
        bossblood = Instantiate(bloodPd, Vector3.zero, Quaternion.identity) as GameObject;
        // Setting transform.parent keeps the world position, so local position and scale are
        // assigned afterward to place it at the top of this HUD.
        bossblood.transform.parent = transform;
        bossblood.GetComponent<RectTransform>().localPosition = new Vector3(0, 476f, 0);
        bossblood.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    }

    public void ShowTimeBar(object data) {
        // The timer bar exists only in BATTLE_LIMIT mode. It is stored in timebar so death and
        // pause handling can hide and restore it.
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel != BattleModel.BATTLE_LIMIT) {
            return;
        }
        Object barPd = Resources.Load("Prefab/battle/time/time");
        timebar = Instantiate(barPd, Vector3.zero, Quaternion.identity) as GameObject;
        timebar.transform.parent = transform;
        timebar.GetComponent<RectTransform>().localPosition = new Vector3(0, 476f, 0);
        timebar.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    }

    public void ShowPowerBar(object data) {
        // The power bar is created only in BATTLE_POWER mode and goes into the powerblood field.
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel != BattleModel.BATTLE_POWER) {
            return;
        }
        Object barPd = Resources.Load("Prefab/battle/power/power");
        powerblood = Instantiate(barPd, Vector3.zero, Quaternion.identity) as GameObject;
        powerblood.transform.parent = transform;
        powerblood.GetComponent<RectTransform>().localPosition = new Vector3(0, 476f, 0);
        powerblood.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    }

    public void ShowHeroInfo(object data) {
        Object infoPd = Resources.Load("Prefab/battle/heroinfo/heroInfo");
        GameObject info = Instantiate(infoPd, Vector3.zero, Quaternion.identity) as GameObject;
        info.transform.parent = transform;
        info.GetComponent<RectTransform>().localPosition = new Vector3(-200f, 544f, 0);
        info.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        // As the first sibling, the hero panel is drawn before, and so beneath, the HUD's other
        // children. It is not kept in a field.
        info.transform.SetAsFirstSibling();
    }

    public void ShowSkillVirtual(object data) {
        // Enables or disables only the Button component, so the skill button stays visible but
        // stops taking clicks when the payload is false.
        bool state = (bool)data;
        SkillBtn.enabled = state;
    }

    public void ShowWinReward(object data) {
        // Turns the level's three weights into chances. With card 2, gift 1 and none 1, the total
        // is 4, giving 0.5 card, 0.25 gift and 0.25 nothing.
        int totalWeight = MapRoot.Instance.LevelCardWeight + MapRoot.Instance.LevelGiftWeight + MapRoot.Instance.LevelNoneWeight;
        print(totalWeight);
        float winCardPercent = (float)MapRoot.Instance.LevelCardWeight / (float)totalWeight;
        float winGiftPercent = (float)MapRoot.Instance.LevelGiftWeight / (float)totalWeight;
        float winNonePercent = (float)MapRoot.Instance.LevelNoneWeight / (float)totalWeight;
        // On points 6 and above that divide by 3 (6, 9, 12 and so on), a card is certain.
        if ((BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName >= 6) && 
            (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName % 3 == 0)) {
            winCardPercent = 1f;
            winGiftPercent = 0f;
            winNonePercent = 0f;
        }
        // One roll in [0, 1] picks the reward. With the chances above, a roll of 0.6 falls in the
        // gift range [0.5, 0.75).
        float winRandom = Random.Range(0f, 1f);
        // Card reward: clearing LevelGiftId leaves only the card. WinRewardOver tells the branches
        // apart by LevelCardId being 0.
        if (winRandom < winCardPercent) {
            RewardCount = 1;
            MapRoot.Instance.LevelGiftId = 0;
        }
        else if (winRandom >= winCardPercent && winRandom < winCardPercent + winGiftPercent) {
            // Gift reward: clearing LevelCardId sends WinRewardOver into its gift branch.
            RewardCount = 1;
            MapRoot.Instance.LevelCardId = 0;
        }
        else {
            // No reward: WinRewardOver will skip straight to its ending branch.
            RewardCount = 0;
        }
        // Counts this call as the first step, so WinRewardOver serves a reward only while the
        // count is still at or below RewardCount.
        winRewardCount++;
        // With gifts allowed and a point other than 1, the buy panel singleReward2 opens first.
        // EndBuyReward=1 makes WinRewardOver's final step show singleReward4 instead of closing
        // the level.
        if ((SDKManager.GetSDKManager().giftClose.CompareTo("true") != 0) && (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName != 1)) {
            singleReward2.SetActive(true);
            PlayerPrefs.SetInt("EndBuyReward", 1);
        }
        else if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName == 3 || BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName == 4 || BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName == 8) {
            // A gift roll's own step in WinRewardOver shows singleReward3, so it is shown once.
            if (RewardCount == 1 && MapRoot.Instance.LevelCardId == 0) {
                // Runs the reward step at once rather than waiting for a BATTLE_END_REWARD_OVER
                // message.
                WinRewardOver(null);
            }else {
                singleReward3.SetActive(true);
            }
        }else {
            // No panel to show, so the scene door closes and GameOverBack is sent with true when
            // the close finishes.
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", delegate(){
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GameOverBack", true);
            }, 0f);
        }
    }

    public void WinRewardOver(object data) {
        // Serves the rolled reward once. After that, or when RewardCount is 0, the call goes to
        // the ending branch.
        if (winRewardCount <= RewardCount) {
            winRewardCount++;
            // Clears the buy-panel flag, so later endings close the door unless ShowWinReward sets
            // it again.
            PlayerPrefs.SetInt("EndBuyReward", 0);
            // LevelCardId 0 marks a gift roll, set in ShowWinReward.
            if (MapRoot.Instance.LevelCardId == 0) {
                // A HERO gift is looked up by LevelGiftId. If the player already has hero 10004 or
                // the current point counts as passed, no gift panel is shown and the level closes.
                if (BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(MapRoot.Instance.LevelGiftId).m_type == GiftType.HERO) {
                    if (BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.hasOwnHero(10004) || GameTool.IsLvelPass(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName)) {
                        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", delegate(){
                            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GameOverBack", true);
                        }, 0f);
                    }else {
                        // Shows the gift panel. On point 3, while firstLogon is still 0, the
                        // weekly sign panel opens once, stamped with the server date, and
                        // firstLogon is set to 1 so it does not repeat.
                        singleReward3.SetActive(true);
                        //进入游戏第一关就显示签到面板
                        if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("firstLogon") == 0 && BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName == 3) {
                            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("signWeeklyPanel", canvas.transform,null,null);
                            BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("firstLogonTime", BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime.ToShortDateString());
                            BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("firstLogon", 1);
                        }
                    }
                }else {
                    // Gifts of other types always show the gift panel, with the same one-time sign
                    // panel check as the hero branch.
                    singleReward3.SetActive(true);
                    //进入游戏第一关就显示签到面板
                    if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("firstLogon") == 0 && BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName == 3) {
                        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("signWeeklyPanel", canvas.transform,null,null);
                        BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("firstLogonTime", BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime.ToShortDateString());
                        BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("firstLogon", 1);
                    }
                }
            }else {
                // Card reward: the card group panel gets the card list for LevelCardId before it
                // is activated.
                cardGroup.GetComponent<CardGroupPanel>().SetData(BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libCardGroup.GetInfoByID(MapRoot.Instance.LevelCardId).m_cards);
                cardGroup.SetActive(true);
            }
            
        }
        else {
            // Ending step: the EndBuyReward flag set by ShowWinReward leads to one more panel,
            // singleReward4. Otherwise the door closes and GameOverBack is sent.
            if (PlayerPrefs.GetInt("EndBuyReward") == 1) {
                singleReward4.SetActive(true);
            }else {
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", delegate(){
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GameOverBack", true);
                }, 0f);
            }
        }
    }

    public void BeginRewardOver(object data) {
        // Passes the end of the opening reward on as a ResumeGame message.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ResumeGame", null);
    }

    public void PauseAndShowBuyPop(object data) {
        // Freezes the game through GameState before the pop-up opens. The int payload becomes the
        // shown price, and ResumeAndRemoveBuyPop reverses both steps.
        GameState.Instance.ApplyTimeScale(0);
        buyPop.SetActive(true);
        buyPop.GetComponent<BuyPop>().PriceNum = (int)data;
    }

    public void ResumeAndRemoveBuyPop(object data) {
        GameState.Instance.RemoveTimeScale();
        buyPop.SetActive(false);
    }

    public void OnClickRush() {
        // hero status case
        if (BattleData.GetInstance().hero.GetHero().GetComponent<HeroMove>().IsRush || 
            BattleData.GetInstance().hero.GetHero().GetComponent<HeroLife>().IsDie ||
            BattleData.GetInstance().GameOver || 
            BattleData.GetInstance().NoOption) {
            // No rush while already rushing, dead, after game over or while input is blocked.
            return;
        }
        // While the active guide is at step 25, rush is free and skips the diamond check. At any
        // other time it costs RushPrice.
        if (GuideManager.GetInstance().GetCurStep() != 25 || !GuideManager.GetInstance().IsGuideActive()) {
            // Cost is recorded, logged with the level id 910000 plus the point (point 12 gives
            // "910012"), and deducted before the skill message is sent.
            if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond >= RushPrice) {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_costDiamondInBattle += RushPrice;
				SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent("战斗界面中的道具", RushPrice);
                SDKManager.GetSDKManager().TDGAAddEvent("关卡进行中购买道具", "道具ID", "冲刺", "关卡ID", (910000 + BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName).ToString());
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= RushPrice;
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("POST_SKILL", BattleData.GetInstance().RushId);
            }
            else {
                // Too few diamonds: the chosen tool is remembered in preTool, and the quick-buy
                // box opens with the shop's best diamond offer. OnPaySuccess reads preTool after
                // payment.
                BattleData.GetInstance().preTool = "rush";
                SingleShopInfo m_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
                FastBuyBox.Create("Prefab/shop/", m_info, "fastBuyBox");
                FastBuyBox.whereInto = "战斗中使用道具砖石不足";//关卡进行中购买冲刺
            }
        }
        else {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("POST_SKILL", BattleData.GetInstance().RushId);
        }
    }

    /// <summary>
    /// Follows the same steps as OnClickRush, but with no check for a current shield, a free use at
    /// guide step 27 and ShieldPrice as the cost.
    /// </summary>
    public void OnClickShield() {
        // hero status case
        if (BattleData.GetInstance().hero.GetHero().GetComponent<HeroLife>().IsDie ||
            BattleData.GetInstance().GameOver || 
            BattleData.GetInstance().NoOption) {
            return;
        }
        if (GuideManager.GetInstance().GetCurStep() != 27 || !GuideManager.GetInstance().IsGuideActive()) {
            if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond >= ShieldPrice) {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_costDiamondInBattle += ShieldPrice;
				SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent("战斗界面中的道具", ShieldPrice);
                SDKManager.GetSDKManager().TDGAAddEvent("关卡进行中购买道具", "道具ID", "护盾", "关卡ID", (910000 + BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName).ToString());
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= ShieldPrice;
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("POST_SKILL", BattleData.GetInstance().shiledId);
            }
            else {
                BattleData.GetInstance().preTool = "shield";
                SingleShopInfo m_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
                FastBuyBox.Create("Prefab/shop/", m_info, "fastBuyBox");
                FastBuyBox.whereInto = "战斗中使用道具砖石不足";//关卡进行中购买护盾
            }
        }
        else {
            // Free shield during guide step 27.
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("POST_SKILL", BattleData.GetInstance().shiledId);
        }
    }

    /// <summary>
    /// Blocked while the hero is already in super state, dead, after game over or while input is
    /// blocked.
    /// </summary>
    public void onClickBig() {
        // hero status case
        if (BattleData.GetInstance().hero.GetHero().GetComponent<HeroMove>().IsSuper ||
            BattleData.GetInstance().hero.GetHero().GetComponent<HeroLife>().IsDie ||
            BattleData.GetInstance().GameOver || 
            BattleData.GetInstance().NoOption) {
            return;
        }
        // Only the paid path is used here. While the guide is active at step 25 the click does
        // nothing.
        if (GuideManager.GetInstance().GetCurStep() != 25 || !GuideManager.GetInstance().IsGuideActive()) {
            if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond >= BigPrice) {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_costDiamondInBattle += BigPrice;
                SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent("战斗界面中的道具", BigPrice);
                SDKManager.GetSDKManager().TDGAAddEvent("关卡进行中购买道具", "道具ID", "肉弹战车", "关卡ID", (910000 + BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName).ToString());
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= BigPrice;
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("POST_SKILL", BattleData.GetInstance().superSkillId);
            }
            else {
                // "super" is remembered so OnPaySuccess applies this tool after a purchase.
                BattleData.GetInstance().preTool = "super";
                SingleShopInfo m_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
                FastBuyBox.Create("Prefab/shop/", m_info, "fastBuyBox");
                FastBuyBox.whereInto = "战斗中使用道具砖石不足";//关卡进行中购买肉弹战车
            }
        }
    }

    public void DieEff(object data) {
        bool state = (bool)data;
        // True hides the tool buttons, boss bar and timer bar and closes the energy effect. False
        // restores them.
        if (state) {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENERGY_OPEN", false);
            rushTool.SetActive(false);
            shieldTool.SetActive(false);
            skillTool.SetActive(false);
            if (bossblood != null) {
                bossblood.SetActive(false);
            }
            if (timebar != null) {
                timebar.SetActive(false);
            }
        }
        else {
            // On restore, the skill button returns only if the hero has a skill, and the energy
            // effect reopens only if energy is full and the game is not over.
            rushTool.SetActive(true);
            shieldTool.SetActive(true);
            if (BattleData.GetInstance().HasSkill) {
                skillTool.SetActive(true);
            }
            if (BattleData.GetInstance().IsEnergyFull() && !BattleData.GetInstance().GameOver) {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENERGY_OPEN", true);
            }
            if (bossblood != null) {
                bossblood.SetActive(true);
            }
            if (timebar != null) {
                timebar.SetActive(true);
            }
        }
    }

    public void OverPauseCamera(object data) {
        // Applies the same hiding as DieEff with true, and also hides the left-hand hint.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENERGY_OPEN", false);
        leftHandlerTip.SetActive(false);
        rushTool.SetActive(false);
        shieldTool.SetActive(false);
        skillTool.SetActive(false);
        if (bossblood != null) {
            bossblood.SetActive(false);
        }
        if (timebar != null) {
            timebar.SetActive(false);
        }
    }

    public void OnPaySuccess(object data) {
        PayData pd = (PayData)data;
        // Only pay id "105" applies a pending tool. Any other id is ignored here.
        if (pd._payId == "105") {
            // The tool's price is taken right after the purchase, and the skill is posted as in
            // the click handlers.
            if (BattleData.GetInstance().preTool == "rush") {
                SDKManager.GetSDKManager().TDGAAddEvent("关卡进行中购买道具", "道具ID", "冲刺", "关卡ID", (910000 + BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName).ToString());
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_costDiamondInBattle += RushPrice;
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= RushPrice;
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("POST_SKILL", BattleData.GetInstance().RushId);
            }
            else if (BattleData.GetInstance().preTool == "shield") {
                SDKManager.GetSDKManager().TDGAAddEvent("关卡进行中购买道具", "道具ID", "护盾", "关卡ID", (910000 + BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName).ToString());
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_costDiamondInBattle += ShieldPrice;
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= ShieldPrice;
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("POST_SKILL", BattleData.GetInstance().shiledId);
            }
            else {
                // Any preTool other than "rush" or "shield" is treated as the super tool.
                SDKManager.GetSDKManager().TDGAAddEvent("关卡进行中购买道具", "道具ID", "肉弹战车", "关卡ID", (910000 + BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName).ToString());
                
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_costDiamondInBattle += BigPrice;
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= BigPrice;
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("POST_SKILL", BattleData.GetInstance().superSkillId);
            }
        }
    }

    public void HandleLifeTipEvent(object data)
    {
        // Reads the hero's current and total life to decide which hand hints to show.
        HeroLife heroLife = BattleData.GetInstance().hero.GetHero().GetComponent<HeroLife>();
        // The left-hand hint shows only at exactly 1 life left and is hidden otherwise.
        if(heroLife.HeroCurLife == 1)
        {
            leftHandlerTip.SetActive(true);
        }else
        {
            leftHandlerTip.SetActive(false);
        }
        // Shows the upper-left hint after the first lost life and hides it again 8 s later. With 3
        // total lives, 2 left shows it. At 1 left, only the left-hand hint shows.
        if(heroLife.totalLife - heroLife.HeroCurLife == 1)
        {
            leftUpHandlerTip.SetActive(true);
            Invoke("hideLeftUpHand",8f);
        }
    }
}
