/// <summary>
/// Limit mode's lobby (with its LimitModelInfoPanel): the fight-ready panel for a limit run (a
/// level's boosts, level 2's stamina), at once when an end scene asks for it; back returns home.
/// </summary>
public class BattleLimit : BaseScene<BattleLimit>
{
    internal const int LIMIT_LEVEL_ID = 2;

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
        BattleBoss.ShowReadyPanel(LIMIT_LEVEL_ID);
    }

    public void OnClickBtBack()
    {
        BattleBoss.GoHome();
    }
}
