/// <summary>
/// A battle tool; its icon under Prefab/skill/.
/// </summary>
public class SingleToolInfo : BaseSingleInfo
{
    public string m_icon;
}
