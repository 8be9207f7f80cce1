/*
 * Runs the lose screen. Start rewinds the guide when its step is 39 or lower, plays the lose
 * music, shows the level rewards, saves best records, may offer a random gift, and restores time
 * scale to 1. Each button closes the door through UIMgr and loads a scene picked from the current
 * battle mode.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public class Lose : BaseScene<Lose>
{

	public ShowBar showBar;

    // Use this for initialization
    public override void Awake()
    {
        base.Awake();
        // The back key takes the same route as the back button.
        _dgtBackKey = () =>
        {
            OnClickBack();
        };
    }

    public override void Start()
    {
        base.Start();
		// A step of 39 or lower is set to GuideManager's return step.
		if(GuideManager.GetInstance().GetCurStep() <=39)
		{
			GuideManager.GetInstance().SetCurStep(GuideManager.GetInstance().GetBackToStep());
		}


		MicData micData = new MicData(AudioDefine.bgm_Lose, false);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", micData);
		showBar.Refresh(MapRoot.Instance.rewardIdList,"Prefab/material/",1f, MapRoot.Instance.rewardNumList, false, 0.3f);
        RecordBest();
        System.Random random = new System.Random();
        // Next() is never negative, so the remainder is 0 or 1 and gifts 9 and 10 are equally
        // likely.
        int r = random.Next()%2;
        int giftId;
        if(r==0)
        {
            giftId = 9;
        }else
        {
            giftId = 10;
        }
        SingleGiftInfo info = ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(giftId);
        DBSingleSign sign = DataMgr.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, info.m_id);
        // The box is offered unless the gift's m_buyTime is true and its sign record is also
        // signed.
        if (info.m_buyTime == false || sign.m_isSigned == false)
        {


            // CompareTo returns 0 only for a string equal to "true", so any other giftClose value
            // lets the box open.
            if (SDKManager.GetSDKManager().giftClose.CompareTo("true") != 0)
            {
                MSGCenter.GetInstance().RunListener("openGiftBox", info);
                GiftBox.whereInto = "失败界面";
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面点击限时礼包");
            }

        }
        // Resets game speed to normal here, whatever value the battle left.
        Time.timeScale = 1;
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
    }

    public void OnClickBack()
    {
        UIMgr.GetInstance().ShowDoor(transform.parent, "close", delegate ()
        {
            // Level mode goes back to SelectLevel; every other mode goes to Main.
            if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL)
            {
                SceneMgr.GetInstance().LoadScene("SelectLevel",false);
            }
            else
                SceneMgr.GetInstance().LoadScene("Main",false);

        }, 0f);

    }

    public void OnClickAgain()
    {
        // Retry: level mode reopens the current level's info in SelectLevel; boss, limit and power
        // modes reload their scenes with m_openReadyForModel set; any other mode, such as endless,
        // loads Main with that flag set.
        UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform, "close", delegate ()
        {
            if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL)
            {
                PlayerData.GetInstance().m_openInfoForCurLevel = true;
                PlayerData.GetInstance().SetJumpToCurLevel();
                SceneMgr.GetInstance().LoadScene("SelectLevel", false);
            }
            else if(PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_BOSS)
            {
                PlayerData.GetInstance().m_openReadyForModel = true;
                SceneMgr.GetInstance().LoadScene("BattleBoss", false);
            }
            else if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT)
            {
                PlayerData.GetInstance().m_openReadyForModel = true;
                SceneMgr.GetInstance().LoadScene("BattleLimit", false);
            }
            else if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_POWER)
            {
                PlayerData.GetInstance().m_openReadyForModel = true;
                SceneMgr.GetInstance().LoadScene("BattlePower", false);
            }
            else
            {
                PlayerData.GetInstance().m_openReadyForModel = true;
                SceneMgr.GetInstance().LoadScene("Main", false);
            }
        }, 0f);
    }

    public void OnClickWeapon()
    {
        UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform, "close", delegate ()
        {
            SceneMgr.GetInstance().LoadScene("WeaponSelect", false);
        }, 0f);
    }

    public void OnClickHero()
    {
        UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform, "close", delegate ()
        {
            SceneMgr.GetInstance().m_rootScene = "test";
            SceneMgr.GetInstance().LoadScene("HeroInfo", false);
        }, 0f);
    }

    /// <summary>
    /// Only endless and limit modes keep records: endless updates best score and distance, limit
    /// only best score. Distance is meter cut to an int, so 152.9 is stored as 152, and a record
    /// changes only when strictly beaten.
    /// </summary>
    private void RecordBest()
    {
        int totalScore = BattleData.GetInstance().GetTotalScoreWithRatio();
        int totalMeter = (int)BattleData.GetInstance().meter;
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
        {
            if (totalScore > PlayerData.GetInstance().m_bestScoreEndless)
            {
                PlayerData.GetInstance().m_bestScoreEndless = totalScore;
            }

            if (totalMeter > PlayerData.GetInstance().m_bestDisEndless)
            {
                PlayerData.GetInstance().m_bestDisEndless = totalMeter;
            }
        }
        else if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT)
        {
            if (totalScore > PlayerData.GetInstance().m_bestScoreLimite)
            {
                PlayerData.GetInstance().m_bestScoreLimite = totalScore;
            }
        }
    }
}
