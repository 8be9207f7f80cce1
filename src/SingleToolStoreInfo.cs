/// <summary>
/// A boost sold before a battle, and the mode it is sold for: the tool it gives, its name and its
/// price.
/// </summary>
public class SingleToolStoreInfo : BaseSingleInfo
{
    public useRangeType m_type;
    public int m_toolId;
    public string m_name;
    public costType m_costType;
    public int m_price;
}
