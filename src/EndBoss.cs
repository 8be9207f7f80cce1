/*
 * Settlement screen shown after a boss battle. Start scrolls three counters up from zero: damage
 * dealt, boss blood removed and the ratio-adjusted coins. It lists the weapon rewards in the
 * ShowBar, credits the same coin amount to the player and updates the best scores. GotoMain, which
 * is also bound to the back key, reloads BattleBoss at once, while NextLevel first closes the door
 * and sets the ready flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// boss关结算界面
/// </summary>
public class EndBoss : BaseScene<EndBoss>
{
    public Text jiesuan1;
    public Text jiesuan2;
    public Text jiesuan3;
    public Text powerTxt;
    public ShowBar showBar;

    public override void Awake()
    {
        base.Awake();
        //退出游戏键捕获
        _dgtBackKey = delegate()
        {
            GotoMain();
        };      
    }
    public override void Start()
    {
        base.Start();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", new MicData(AudioDefine.bgm_Win, false));
        // Shows the power value of the boss level's config entry, looked up by
        // BattleBoss.BOSS_LEVEL_ID.
        powerTxt.text = ConfigMgr.GetInstance().m_configParse.libLevelInfo.GetInfoByID(BattleBoss.BOSS_LEVEL_ID).m_power.ToString();
        jiesuan1.GetComponent<NumberScroll>().Play(0, BattleData.GetInstance().damg, 0.4f);
        // Blood removed is total minus current blood; with 1000 total and 250 left, the counter
        // scrolls to 750.
        jiesuan3.GetComponent<NumberScroll>().Play(0, PlayerData.GetInstance().m_battleBossTotalBlood - PlayerData.GetInstance().m_battleBossCurBlood, 0.4f);
        jiesuan2.GetComponent<NumberScroll>().Play(0, BattleData.GetInstance().GetTotalCoinWithRatio(), 0.4f);
        List<string> resIdList = new List<string>();
        foreach (var weaponId in PlayerData.GetInstance().m_rewardIdListAfterBoss)
        {
            // Each reward weapon id is mapped to its prefab resource id, which is then passed to
            // ShowBar with the Prefab/weapon/ prefix.
            resIdList.Add(ConfigMgr.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(weaponId).m_resId);
        }
        List<int> countList = new List<int>();
        // Every weapon reward is shown with a count of 1, so countList always matches resIdList in
        // length.
        foreach (var resId in resIdList)
        {
            countList.Add(1);
        }
        showBar.Refresh(resIdList, "Prefab/weapon/", 0.25f,countList,true, 0.3f);
        // The coins credited here are the same amount shown by jiesuan2, and they are added once
        // for each run of Start.
        PlayerData.GetInstance().m_coin += BattleData.GetInstance().GetTotalCoinWithRatio();
        RecordBest();
    }

    void OnEnable()
    {
        UIMgr.GetInstance().ShowDoor(null, "open");
    }

    void RecordBest()
    {
        int currentScore = BattleData.GetInstance().GetTotalScoreWithRatio();
        // Only endless and limit modes keep a best score, so in any other mode this method changes
        // nothing.
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
        {
            if (currentScore > PlayerData.GetInstance().m_bestScoreEndless)
            {
                PlayerData.GetInstance().m_bestScoreEndless = currentScore;
            }
        }
        else if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT)
        {
            if (currentScore > PlayerData.GetInstance().m_bestScoreLimite)
            {
                PlayerData.GetInstance().m_bestScoreLimite = currentScore;
            }
        }
    }


    #region UI事件

    public void GotoMain()
    {
        SceneMgr.GetInstance().LoadScene("BattleBoss");
    }

    public void NextLevel()
    {
        UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform, "close", delegate ()
        {
            // Set inside the door callback, so the flag changes only when ShowDoor invokes it,
            // just before BattleBoss loads.
            PlayerData.GetInstance().m_openReadyForModel = true;
            SceneMgr.GetInstance().LoadScene("BattleBoss");
        });
    }
    #endregion

}
