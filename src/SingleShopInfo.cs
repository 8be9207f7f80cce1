/// <summary>
/// A shop pack: m_number of coins, diamonds or stamina (m_trueNumber bought plus m_plusNumber
/// given), paid m_cost in the BaseItemBar.CostType of m_costType; its icon under Prefab/shop/.
/// </summary>
public class SingleShopInfo : BaseSingleInfo
{
    public ShopType m_type;
    public int m_costType;
    public int m_cost;
    public int m_number;
    public int m_trueNumber;
    public int m_plusNumber;
    public string m_icon;
}
