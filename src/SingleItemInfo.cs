/// <summary>
/// An item (material); its icon under Prefab/material/ and its price in diamonds.
/// </summary>
public class SingleItemInfo : BaseSingleInfo
{
    public string m_icon;
    public string m_name;
    public int m_price;
}
