/// <summary>
/// A row of DataMgr's hero table: an owned hero. Setting a value writes the row.
/// </summary>
public class DBSingleHero
{
    /// <summary>The hero's config id.</summary>
    public int m_id;

    private int _heroLevel;
    private int _upStarNum;
    private int _wearWeaponId;

    public DBSingleHero(int id, int heroLevel, int upStarNum, int wearWeaponId)
    {
        m_id = id;
        _heroLevel = heroLevel;
        _upStarNum = upStarNum;
        _wearWeaponId = wearWeaponId;
    }

    /// <summary>The hero's level; a value set is added to it (1 for a level-up).</summary>
    public int m_heroLevel
    {
        get { return _heroLevel; }
        set
        {
            _heroLevel += value;
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.UpdateSingleInfo(this);
        }
    }

    /// <summary>The star-ups done.</summary>
    public int m_upStarNum
    {
        get { return _upStarNum; }
        set
        {
            _upStarNum = value;
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.UpdateSingleInfo(this);
        }
    }

    /// <summary>The id of the weapon row the hero wears, 0 for none.</summary>
    public int m_wearWeaponId
    {
        get { return _wearWeaponId; }
        set
        {
            _wearWeaponId = value;
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.UpdateSingleInfo(this);
        }
    }
}
