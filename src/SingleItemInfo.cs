/// <summary>
/// An item (material); its icon under Prefab/material/.
/// </summary>
public class SingleItemInfo : BaseSingleInfo
{
    public string m_icon;
}
