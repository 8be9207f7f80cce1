/// <summary>
/// One level of a weapon (m_id is the weapon id): its score bonus and critical rate, in percent.
/// </summary>
public class SingleWeaponLevelInfo : BaseSingleInfo
{
    public int m_level;
    public float m_scrBuff;
    public float m_criRatio;
}
