/// <summary>
/// The weapon recommended before a battle of a mode: the weapon at a level, its name and its price.
/// </summary>
public class SingleRWStoreInfo : BaseSingleInfo
{
    public useRangeType m_useRange;
    public int m_weaponId;
    public int m_level;
    public string m_name;
    public costType m_costType;
    public int m_price;
}
