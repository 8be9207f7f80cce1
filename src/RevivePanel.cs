/*
 * Runs the revive prompt shown when the hero dies. It has a countdown that taps shorten, and
 * buttons to revive free the first time, with a stored revive, or through a payment request.
 * Payment results come back as MSGCenter messages that stay registered for the object's whole
 * life. Each revive path resets the countdown, moves the hero to its revive position, posts
 * ShowCountDown and hides the panel. If the countdown runs out, the battle ends as a failure:
 * mission and activity progress is posted, the rush tool count is lowered, and an end scene is
 * loaded for the current mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RevivePanel : MonoBehaviour
{
    public Text txt;
    public Text reviveTime;
    public Text desc;
    public Text price;
    public Text first;

    public GameObject btnRevive1;
    public GameObject btnRevive2;
    public GameObject btnRevive10;

    private float counter;
    /// <summary>
    /// Exposes the elapsed countdown seconds held in counter.
    /// </summary>
    public float Count
    {
        get { return counter; }
        set { counter = value; }
    }

    /// <summary>
    /// Cleared in OnEnable so InitUI runs on the first Update of every showing.
    /// </summary>
    private bool inited;
    /// <summary>
    /// Countdown length in seconds; ratio scales how fast it elapses.
    /// </summary>
    private float Limite = 5.0f;
    private float ratio = 1.0f;

    private void Awake()
    {
        // Registered in Awake and removed in OnDestroy, so payment results still reach these
        // handlers while the panel is inactive.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_SUCCESS", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_FAIL", OnPayFail);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_CANCEL", OnPayCancel);
    }

    private void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_RESULT_SUCCESS", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_RESULT_FAIL", OnPayFail);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_RESULT_CANCEL", OnPayCancel);
    }

    void OnEnable()
    {
        inited = false;
        SoundManager.GetInstance().PauseBGM();
        MicData data = new MicData(AudioDefine.panel_Revive, false);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", data);
    }

    // Use this for initialization
    void Start()
    {
        counter = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (!inited)
        {
            InitUI();
        }

        if (counter < Limite)
        {
            // Shows whole seconds left rounded up: counter 0.3 shows "5", and counter 4.1 shows
            // "1".
            txt.text = Mathf.CeilToInt((Limite - counter)).ToString();
            counter += Time.deltaTime * ratio;

            // Ends at 4.8 s rather than 5, so the panel closes while the display still reads "1".
            if (counter >= Limite - 0.2f)
            {
                gameObject.SetActive(false);
                GameState.Instance.RemoveTimeScale();
                GameOverCase();
                // Boss and endless modes report the failure and load their own end scenes. Every
                // other mode also sends an analytics event and loads "Lose".
                if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_BOSS)
                {
                    PassData passData = new PassData(ExitBattleReason.FAILED, BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel);
                    SDKManager.GetSDKManager().EndMission(passData);

                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("EndBoss", true);
                }
                else if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
                {
                    PassData passData = new PassData(ExitBattleReason.FAILED, BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel);
                    SDKManager.GetSDKManager().EndMission(passData);

                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("EndEndless", true);
                }
                else
                {
                    PlayerData playerData = BaseAllSceneSingleton<PlayerData>.GetInstance();

                    #region BuryPoint
                    ConfigParse deployTable = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse;
                    DBSingleHero curHero = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.GetInfoByHeroId(playerData.m_curFightingHeroId);
                    SingleWeaponInfo weaponInfo = null;
                    SingleHeroInfo heroInfo = null;

                    if (curHero != null)
                    {
                        weaponInfo = deployTable.libWeaponInfo.GetInfoByID(playerData.GetCurWeaponId());
                        heroInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(playerData.m_curFightingHeroId);
                    }

                    // Builds one key/value pair whose parts are joined with "-". The key is a
                    // fixed sequence of labels, and the value holds the matching level id, hero
                    // name or placeholder, weapon name or placeholder, and distance.
                    string key = "";
                    string value = "";
                    // The level id is formed from 910000 and m_curClickPointName.
                    key += "关卡ID"; value += (910000 + BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName).ToString();
                    key += "-"; value += "-";
                    // When no hero record is found, a placeholder replaces the name.
                    key += "英雄ID"; value += (curHero == null ? "没有英雄" : heroInfo.m_name); ;
                    key += "-"; value += "-";
                    key += "武器ID"; value += (weaponInfo == null ? "未装备武器" : weaponInfo.m_name);
                    key += "-"; value += "-";
                    // The "0" format rounds the distance to whole metres, so 123.6 is written as
                    // "124".
                    key += "米数"; value += BattleData.GetInstance().meter.ToString("0");

                    Dictionary<string, object> bury = new Dictionary<string, object>();
                    bury.Add(key, value);
                    TalkingDataGA.OnEvent("战斗失败", bury);
                    #endregion
                    PassData passData = new PassData(ExitBattleReason.FAILED, BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel);
                    SDKManager.GetSDKManager().EndMission(passData);
                    SceneManager.LoadSceneAsync("Lose");
                }
            }
        }
    }

    /// <summary>
    /// Reports the end of a battle to the message listeners. It posts the gold collected this
    /// battle as mission progress, adds one round for the mode-specific mission, and posts
    /// hero-mode round and diamond-spend activity. Then it consumes the rush tool chosen in the
    /// battle.
    /// </summary>
    private void GameOverCase()
    {
        MissionData missionData;
        missionData = new MissionData();
        missionData.m_type = MissionType.GET_GOLD;
        missionData.m_num = BattleData.GetInstance().coin;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionDB", missionData);

        switch (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel)
        {
            case BattleModel.BATTLE_LIMIT:
                {
                    // Limit mode also stores the final total score on the player data before
                    // posting.
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_battleLimitCurScore = BattleData.GetInstance().GetTotalScore();
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.LIMIT, 1));
                }
                break;
            case BattleModel.BATTLE_BOSS:
                {
                    BaseAllSceneSingleton<PlayerData>.GetInstance().RefreshBattleBossRewardState();
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.BOSS, 1));
                }
                break;
            case BattleModel.BATTLE_ENDLESS:
                {
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.ENDLESS, 1));
                }
                break;
        }
        ActivityData aData = new ActivityData(ActivityType.HERO_MODEL_ROUND, 1, BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId, BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateActivityDB", aData);

        ActivityData diaData = new ActivityData(ActivityType.EXPEND_DIAMOND, BaseAllSceneSingleton<PlayerData>.GetInstance().m_costDiamondInBattle);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateActivityDB", diaData);
        // Reset after reporting so the next battle's spend is counted from zero.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_costDiamondInBattle = 0;

        // Opens the database only for this one tool update and closes it right after.
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        // Takes one of the rush tool picked by RushButton, then clears the id so it is not counted
        // again.
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.UpdateToolNum(BattleData.GetInstance().rushToolId, -1);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        BattleData.GetInstance().rushToolId = 0;
    }

    /// <summary>
    /// Each tap skips one second but never past 4.7. For example, counter 3.9 would become 4.9, so
    /// it is set to 4.7 instead. That stays below the 4.8 cutoff, so Update still closes the panel
    /// about 0.1 s later.
    /// </summary>
    public void OnClickPannel()
    {
        if ((counter + 1) < Limite - 0.3f)
        {
            counter += 1.0f;
        }
        else
        {
            counter = Limite - 0.3f;
        }
    }

    /// <summary>
    /// Pauses time first. The free path restores it at once; the paid path waits for a
    /// payment-result message to restore it.
    /// </summary>
    public void OnClickRevive()
    {
        GameState.Instance.ApplyTimeScale(0.0f);

        PayData data = new PayData();

        // The "firstRevive" preference is 0 until the first revive is used. It is set before
        // reviving, so later taps take the payment path.
        if (PlayerPrefs.GetInt("firstRevive",0)==0)
        {
            PlayerPrefs.SetInt("firstRevive",1);
            counter = 0.0f;
            GameState.Instance.RemoveTimeScale();
            BattleData.GetInstance().hero.GetHero().GetComponent<HeroLife>().ForceSetRevivePos();
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ShowCountDown", data);
            gameObject.SetActive(false);
        }
        else
        {
            // Id "13" gets no extra reward in OnPaySuccess; on success the hero is only revived.
            data._payId = "13";
            data.payName = "复活一次";
            data.value = 2;
            data._payType = PayType.Pay_Battle;
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_REQUEST", data);
            SDKManager.GetSDKManager().TDGAAddEvent("复活点击(NEW)");
        }
    }

    /// <summary>
    /// Requests payment id "14". On success, OnPaySuccess adds 4 stored revives and revives the
    /// hero at once.
    /// </summary>
    public void OnClickRevive10()
    {
        GameState.Instance.ApplyTimeScale(0.0f);

        PayData data = new PayData();
        data._payId = "14";
        data.payName = "复活10次";
        data.value = 6;
        data._payType = PayType.Pay_Battle;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_REQUEST", data);
        SDKManager.GetSDKManager().TDGAAddEvent("重生点击(NEW)");
    }

    /// <summary>
    /// Spends one stored revive with no payment; InitUI shows this button only while m_reviveTimes
    /// is above 0.
    /// </summary>
    public void OnClickReviveWithChance()
    {
        SDKManager.GetSDKManager().TDGAAddEvent("关卡中复活", "关卡ID", (910000 + BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName).ToString());
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_reviveTimes--;
        counter = 0.0f;
        BattleData.GetInstance().hero.GetHero().GetComponent<HeroLife>().ForceSetRevivePos();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ShowCountDown", null);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only Pay_Battle results are handled, so gift purchases reported on the same message are
    /// ignored here.
    /// </summary>
    public void OnPaySuccess(object data)
    {
        PayData payData = (PayData)data;
        if (payData._payType == PayType.Pay_Battle)
        {
            SDKManager.GetSDKManager().TDGAAddEvent("关卡中复活", "关卡ID", (910000 + BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName).ToString());
            if (payData._payId == "14")
            {
                // Adds 4 to the stored revives on top of reviving now.
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_reviveTimes += 4;
            }
            else if (payData._payId == "15")
            {
                // Id "15" grants 100 diamonds and also marks the free first revive as used.
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond += 100;
                PlayerPrefs.SetInt("firstRevive", 1);
            }
            counter = 0.0f;
            GameState.Instance.RemoveTimeScale();
            BattleData.GetInstance().hero.GetHero().GetComponent<HeroLife>().ForceSetRevivePos();
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ShowCountDown", null);

            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Undoes the pause from the click handlers. The panel stays open, and the countdown goes on.
    /// </summary>
    public void OnPayFail(object data)
    {
        PayData payData = (PayData)data;
        if (payData._payType == PayType.Pay_Battle)
        {
            GameState.Instance.RemoveTimeScale();
        }
    }

    public void OnPayCancel(object data)
    {
        PayData payData = (PayData)data;
        if (payData._payType == PayType.Pay_Battle)
        {
            GameState.Instance.RemoveTimeScale();
        }
    }

    void InitUI()
    {
        counter = 0.0f;
        // The package level picks which variant child is shown under the revive buttons.
        int level = SDKManager.GetSDKManager().GetPackageLevelById(14);
        reviveTime.text = BaseAllSceneSingleton<PlayerData>.GetInstance().m_reviveTimes.ToString();

        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL)
        {
            // Level mode shows the metres left to the end. For example, length 1000 and meter
            // 640.5 gives (int)359.5, which is 359.
            desc.text = "距离终点只有" + ((int)(MapRoot.Instance.LevelLengh - BattleData.GetInstance().meter)).ToString() + "米";
        }
        else
        {
            desc.text = string.Empty;
        }
        
        // With no stored revives, the pay-or-free button replaces the stored-revive button.
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_reviveTimes <= 0)
        {
            btnRevive2.SetActive(false);
            btnRevive1.SetActive(true);
        }
        else
        {
            btnRevive2.SetActive(true);
            btnRevive1.SetActive(false);
        }

        bool firstRevive = PlayerPrefs.GetInt("firstRevive", 0) == 0;

        if (btnRevive1.activeSelf)
        {
            // Expects a child named after the level number, so level 2 needs a child "2". The
            // "first" or "price" label is then shown depending on whether the free revive is still
            // unused.
            Transform revive1Tr = btnRevive1.transform.FindChild(level.ToString());
            revive1Tr.gameObject.SetActive(true);
            revive1Tr.FindChild("first").gameObject.SetActive(firstRevive);
            revive1Tr.FindChild("price").gameObject.SetActive(!firstRevive);
        }
        Transform revive10Tr = btnRevive10.transform.FindChild(level.ToString());
        revive10Tr.gameObject.SetActive(true);

        inited = true;
    }
}
