using System.Collections.Generic;

/// <summary>
/// The end of a battle, for the analytics.
/// </summary>
public class PassData
{
    public ExitBattleReason reason;
    public BattleModel model;
    public Dictionary<string, object> dic;

    public PassData(ExitBattleReason reason, BattleModel model, Dictionary<string, object> dic = null)
    {
        this.reason = reason;
        this.model = model;
        this.dic = dic;
    }
}
