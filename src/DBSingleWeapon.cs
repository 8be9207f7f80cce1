/// <summary>
/// A row of DataMgr's weapon table: an owned weapon.
/// </summary>
public class DBSingleWeapon
{
    /// <summary>The row's id (what a hero's m_wearWeaponId names).</summary>
    public int m_id;
    /// <summary>The weapon's config id.</summary>
    public int m_weaponId;
    public int m_level;
    public int m_star;
}
