/// <summary>
/// The weapon level table.
/// </summary>
public class libWeaponLevelInfo : BaseLib<SingleWeaponLevelInfo>
{
    /// <summary>The level row, or null past the weapon's last level.</summary>
    public SingleWeaponLevelInfo GetInfoByIdAndLevel(int weaponId, int level)
    {
        return m_infoList.Find(info => info.m_id == weaponId && info.m_level == level);
    }
}
