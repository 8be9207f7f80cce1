/*
 * Limit-mode settlement screen. Start plays the win music and shows the limit level's power value.
 * It scrolls distance, collected material count and ratio-adjusted coins, and credits those coins.
 * It then lists every collected material in the ShowBar and updates the best score. Both the back
 * key and NextLevel reload BattleLimit; only NextLevel sets the ready flag first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 限时模式结算
/// </summary>
public class EndLimite : BaseScene<EndLimite>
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
        //播放主题音乐
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", new MicData(AudioDefine.bgm_Win, false));
        powerTxt.text = ConfigMgr.GetInstance().m_configParse.libLevelInfo.GetInfoByID(BattleLimit.LIMIT_LEVEL_ID).m_power.ToString();
        // The material counter shows the number of list entries, so repeated material ids each
        // count.
        jiesuan3.GetComponent<NumberScroll>().Play(0, BattleData.GetInstance().MaterialList.Count, 0.4f);
        jiesuan1.GetComponent<NumberScroll>().Play(0, BattleData.GetInstance().meter, 0.4f);
        jiesuan2.GetComponent<NumberScroll>().Play(0, BattleData.GetInstance().GetTotalCoinWithRatio(), 0.4f);
        PlayerData.GetInstance().m_coin += BattleData.GetInstance().GetTotalCoinWithRatio();

        List<int> countList = new List<int>();
        // Adding one count of 1 per collected entry keeps countList as long as MaterialList, and
        // repeated ids are passed as separate entries.
        foreach (var materialId in BattleData.GetInstance().MaterialList)
        {
            countList.Add(1);
        }
        showBar.Refresh(BattleData.GetInstance().MaterialList, "Prefab/material/", 1,countList, true, 0.3f);
        // Runs after the coins are credited; the best-score update does not change the numbers
        // already shown.
        RecordBest();
    }

    void RecordBest()
    {
        int currentScore = BattleData.GetInstance().GetTotalScoreWithRatio();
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

    void OnEnable()
    {
        UIMgr.GetInstance().ShowDoor(null, "open");
    }


    #region UI事件

    public void GotoMain()
    {
        SceneMgr.GetInstance().LoadScene("BattleLimit");
    }

    public void NextLevel()
    {
        PlayerData.GetInstance().m_openReadyForModel = true;
        SceneMgr.GetInstance().LoadScene("BattleLimit");
    }
    #endregion

}
