/// <summary>
/// A boost sold before a battle, and the mode it is sold for.
/// </summary>
public class SingleToolStoreInfo : BaseSingleInfo
{
    public useRangeType m_type;
}
