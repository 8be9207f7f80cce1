/// <summary>
/// Power mode's lobby: start spends level 3's stamina (too little opens the quick buy), sets the
/// power mode and loads the battle; back returns home.
/// </summary>
public class BattlePower : BaseScene<BattlePower>
{
    internal const int POWER_LEVEL_ID = 3;

    public override void Awake()
    {
        base.Awake();
        _dgtBackKey = OnClickBtBack;
    }

    public override void Start()
    {
        base.Start();
        // The end scene's "again" comes back here.
        PlayerData.GetInstance().m_openReadyForModel = false;
    }

    public void OnClickBtStart()
    {
        int costPower = ConfigMgr.GetInstance().m_configParse.libLevelInfo.GetInfoByID(POWER_LEVEL_ID).m_power;
        if (!GameTool.IsPowerEnough(costPower))
        {
            FastBuyBox.Create(ResURL.PREFAB_SHOP, ConfigMgr.GetInstance().m_configParse.libShopInfo.getBestPower());
            return;
        }
        PlayerData.GetInstance().m_power -= costPower;
        PlayerData.GetInstance().m_curBattleModel = BattleModel.BATTLE_POWER;
        SceneMgr.GetInstance().LoadScene("test", true);
    }

    public void OnClickBtBack()
    {
        BattleBoss.GoHome();
    }
}
