using System.Collections.Generic;

/// <summary>
/// The pre-battle boost table.
/// </summary>
public class libToolStoreInfo : BaseLib<SingleToolStoreInfo>
{
    public List<SingleToolStoreInfo> GetInfoListByUseRange(useRangeType type)
    {
        return m_infoList.FindAll(info => info.m_type == type);
    }
}
