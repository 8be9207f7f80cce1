/// <summary>
/// The level to pass to unlock a mode.
/// </summary>
public class SingleFuncUnlockInfo : BaseSingleInfo
{
    public BattleModel m_type;
    public int m_unlockLevel;
}
