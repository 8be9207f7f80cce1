using System.Collections.Generic;

/// <summary>
/// The lucky boxes ("luckyBoxPanel"): the lucky, bronze and supreme boxes of the box table, each
/// bar handed its row and this panel; the probability rows and weapon ids by star that the bars
/// draw from. m_canClickBt keeps a draw from starting before the last draw's weapons are shown.
/// Its button and the back key close it.
/// </summary>
public class LuckyBoxPanel : BasePanel
{
    public static bool m_canClickBt = true;

    public LuckyBar m_luckyBar;
    public ThreeStarBar m_threeStarBar;
    public FiveStarBar m_fiveStarBar;

    public SingleProbabilityInfo m_oneStarInfo;
    public SingleProbabilityInfo m_twoStarInfo;
    public SingleProbabilityInfo m_threeStarInfo;
    public SingleProbabilityInfo m_fourStarInfo;
    public SingleProbabilityInfo m_fiveStarInfo;
    public List<int> m_oneIdList;
    public List<int> m_twoIdList;
    public List<int> m_threeIdList;
    public List<int> m_fourIdList;
    public List<int> m_fiveIdList;

    public override void Awake()
    {
        base.Awake();
        _dgtBackKey = OnClickBtClose;
        m_canClickBt = true;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        ConfigParse configParse = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse;
        m_oneStarInfo = configParse.libProbabilityInfo.GetInfoByID(1);
        m_twoStarInfo = configParse.libProbabilityInfo.GetInfoByID(2);
        m_threeStarInfo = configParse.libProbabilityInfo.GetInfoByID(3);
        m_fourStarInfo = configParse.libProbabilityInfo.GetInfoByID(4);
        m_fiveStarInfo = configParse.libProbabilityInfo.GetInfoByID(5);
        m_oneIdList = m_oneStarInfo.m_weaponIdList;
        m_twoIdList = m_twoStarInfo.m_weaponIdList;
        m_threeIdList = m_threeStarInfo.m_weaponIdList;
        m_fourIdList = m_fourStarInfo.m_weaponIdList;
        m_fiveIdList = m_fiveStarInfo.m_weaponIdList;
        m_luckyBar.InitView(configParse.libBoxRewardInfo.GetInfoByID(1), this);
        m_threeStarBar.InitView(configParse.libBoxRewardInfo.GetInfoByID(2), this);
        m_fiveStarBar.InitView(configParse.libBoxRewardInfo.GetInfoByID(3), this);
    }

    public void OnClickBtClose()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("luckyBoxPanel");
    }
}
