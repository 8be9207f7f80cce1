/// <summary>
/// The mode unlock table.
/// </summary>
public class libFuncUnlock : BaseLib<SingleFuncUnlockInfo>
{
    public SingleFuncUnlockInfo GetInfoByType(BattleModel type)
    {
        return m_infoList.Find(info => info.m_type == type);
    }
}
