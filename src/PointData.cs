using System.Collections.Generic;

/// <summary>
/// A level point of the map as the fight-ready panel takes it: the stamina the level costs, its
/// restricted hero (-1 for none) and the boosts sold for a level.
/// </summary>
public class PointData
{
    /// <summary>A level's config id is this plus the level number.</summary>
    private const int LEVEL_ID_BASE = 910000;

    public int m_power;
    public int m_restrict;
    public List<SingleToolStoreInfo> m_toolStoreList;

    public PointData(int levelName)
    {
        ConfigParse configParse = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse;
        SingleLevelInfo info = configParse.libLevelInfo.GetInfoByID(LEVEL_ID_BASE + levelName);
        m_power = info.m_power;
        m_restrict = info.m_restrict;
        m_toolStoreList = configParse.libToolStoreInfo.GetInfoListByUseRange(useRangeType.level);
    }
}
