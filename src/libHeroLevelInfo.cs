/// <summary>
/// The hero level table; GetInfoByID(heroId) gives the hero's first level.
/// </summary>
public class libHeroLevelInfo : BaseLib<SingleHeroLevelInfo>
{
    /// <summary>
    /// The level row, or null past the hero's last level.
    /// </summary>
    public SingleHeroLevelInfo GetInfoByIdAndLevel(int heroId, int level)
    {
        return m_infoList.Find(info => info.m_id == heroId && info.m_level == level);
    }
}
