/// <summary>
/// A material a level-up or star-up needs: the item id and the count.
/// </summary>
public class HeroUpData
{
    public int m_itemId;
    public int m_needNum;
}
