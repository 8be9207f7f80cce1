/*
 * Endless-mode settlement screen. Start first records the best score and best distance, then plays
 * the win music. It scrolls distance, coins and the best score up from zero and credits the
 * ratio-adjusted coins to the player. Leaving returns to the Main scene; the rank button opens the
 * endless leaderboard, and the share button calls WeChat.Share.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 无尽模式结算
/// </summary>
public class EndEndless : BaseScene<EndEndless>
{
    public Text jiesuan1;
    public Text jiesuan2;
    public Text jiesuan3;
    public Text jiesuan4;
    public Text powerTxt;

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
        // Runs before the counters start, so jiesuan4 already shows a best that includes this run:
        // with a stored best of 500 and a score of 800, it scrolls to 800.
        RecordBest();
        //播放主题音乐     
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", new MicData(AudioDefine.bgm_Win, false));
        powerTxt.text = ConfigMgr.GetInstance().m_configParse.libLevelInfo.GetInfoByID(4).m_power.ToString();
        jiesuan1.GetComponent<NumberScroll>().Play(0, BattleData.GetInstance().meter, 0.4f);
        // Shows the same distance as jiesuan1, with an " m" suffix.
        jiesuan3.GetComponent<NumberScroll>().Play(0, BattleData.GetInstance().meter, 0.4f," m");
        jiesuan2.GetComponent<NumberScroll>().Play(0, BattleData.GetInstance().GetTotalCoinWithRatio(), 0.4f);
        jiesuan4.GetComponent<NumberScroll>().Play(0, PlayerData.GetInstance().m_bestScoreEndless, 0.4f);
        PlayerData.GetInstance().m_coin += BattleData.GetInstance().GetTotalCoinWithRatio();

    }

    /// <summary>
    /// 记录最高分
    /// </summary>
    void RecordBest()
    {
        int currentScore = BattleData.GetInstance().GetTotalScoreWithRatio();
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
        {
            if (currentScore > PlayerData.GetInstance().m_bestScoreEndless)
            {
                PlayerData.GetInstance().m_bestScoreEndless = currentScore;
            }
         
            // Best distance is kept only in endless mode, and only a strictly greater meter value
            // replaces it.
            if(BattleData.GetInstance().meter > PlayerData.GetInstance().m_bestDisEndless)
            {
                PlayerData.GetInstance().m_bestDisEndless = BattleData.GetInstance().meter;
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

    void OnEnable()
    {
        UIMgr.GetInstance().ShowDoor(null,"open");
    }

	
    #region UI事件

    public void GotoMain()
    {
        // This path, also used by the back key, closes the door before loading Main, while
        // NextLevel sets the ready flag and loads Main at once.
        UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform, "close", delegate () 
        {
            SceneMgr.GetInstance().LoadScene("Main");
        });
    }

    public void NextLevel()
    {
        PlayerData.GetInstance().m_openReadyForModel = true;
        SceneMgr.GetInstance().LoadScene("Main");
    }

    public void OnclickRank()
    {
        UIMgr.GetInstance().ShowPanel("rankListPanel", SceneMgr.GetInstance().m_goCurScene.transform,RankType.ENDLESS);
    }
    public void OnclickShare()
    {
        WeChat.Share();//微信分享

    }
    #endregion

}
