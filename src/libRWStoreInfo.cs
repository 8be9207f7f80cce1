/// <summary>
/// The recommended-weapon table.
/// </summary>
public class libRWStoreInfo : BaseLib<SingleRWStoreInfo>
{
    public SingleRWStoreInfo GetInfoByUseRange(useRangeType type)
    {
        return m_infoList.Find(info => info.m_useRange == type);
    }
}
