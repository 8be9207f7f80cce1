using System.Collections.Generic;

/// <summary>
/// Boss mode's lobby: the fight-ready panel for the boss (a level's boosts, level 1's stamina), at
/// once when an end scene asks for it (m_openReadyForModel); back returns home.
/// </summary>
public class BattleBoss : BaseScene<BattleBoss>
{
    internal const int BOSS_LEVEL_ID = 1;

    public override void Awake()
    {
        base.Awake();
        _dgtBackKey = OnClickBtBack;
    }

    public override void Start()
    {
        base.Start();
        if (PlayerData.GetInstance().m_openReadyForModel)
        {
            PlayerData.GetInstance().m_openReadyForModel = false;
            OnClickBtFight();
        }
    }

    public void OnClickBtFight()
    {
        ShowReadyPanel(BOSS_LEVEL_ID);
    }

    public void OnClickBtBack()
    {
        GoHome();
    }

    /// <summary>The fight-ready panel with a level's boosts and the mode's stamina (its level row).</summary>
    internal static void ShowReadyPanel(int levelId)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("list", BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolStoreInfo.GetInfoListByUseRange(useRangeType.level));
        data.Add("power", BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByID(levelId).m_power);
        UIMgr.GetInstance().ShowPanel("fightReadyPanel", SceneMgr.GetInstance().m_goCurScene.transform, data);
    }

    internal static void GoHome()
    {
        UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "close", () =>
        {
            SceneMgr.GetInstance().LoadScene("Main");
        });
    }
}
