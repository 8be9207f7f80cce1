/// <summary>
/// A weapon; its prefab under Prefab/weapon/, its texts, its start and top level and stars, its
/// skill, and whether it can be drawn only once (m_unique).
/// </summary>
public class SingleWeaponInfo : BaseSingleInfo
{
    public string m_resId;
    public string m_name;
    public string m_des;
    public int m_sLevel;
    public int m_eLevel;
    public int m_sStar;
    public int m_eStar;
    public int m_skillId;
    public bool m_unique;
}
