/*
 * Settlement screen for a power level. Start shows the level's power value, scrolls distance and
 * ratio-adjusted coins, and credits those coins. It then shows MapRoot's reward ids in the ShowBar
 * and updates the best score. Both buttons reload BattlePower, and NextLevel sets the ready flag
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 体力关结算界面
/// </summary>
public class EndPower : BaseScene<EndPower>
{
    public Text jiesuan1;
    public Text jiesuan2;
    public Text jiesuan3;
    public Text powerTxt;
    public ShowBar showBar;

    public override void Start()
    {
        base.Start();
        powerTxt.text = ConfigMgr.GetInstance().m_configParse.libLevelInfo.GetInfoByID(BattlePower.POWER_LEVEL_ID).m_power.ToString();
        // The third counter always scrolls from 0 to 0.
        jiesuan3.GetComponent<NumberScroll>().Play(0, 0, 0.4f);
        jiesuan1.GetComponent<NumberScroll>().Play(0, BattleData.GetInstance().meter, 0.4f);
        jiesuan2.GetComponent<NumberScroll>().Play(0, BattleData.GetInstance().GetTotalCoinWithRatio(), 0.4f);
        PlayerData.GetInstance().m_coin += BattleData.GetInstance().GetTotalCoinWithRatio();
        // Passes null counts and false as the fifth argument, where the other settlement screens
        // pass one count per entry and true.
        showBar.Refresh(MapRoot.Instance.rewardIdList, "Prefab/material/", 1, null, false, 0.3f);
        RecordBest();
    }

    void RecordBest()
    {
        int currentScore = BattleData.GetInstance().GetTotalScoreWithRatio();
        // Only endless and limit modes store a best score, so this method changes nothing unless
        // the current mode is one of them.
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
        SceneMgr.GetInstance().LoadScene("BattlePower", true);
    }

    public void NextLevel()
    {
        PlayerData.GetInstance().m_openReadyForModel = true ;
        SceneMgr.GetInstance().LoadScene("BattlePower", true);
    }
    #endregion

}
