/// <summary>
/// The hero table.
/// </summary>
public class libHeroInfo : BaseLib<SingleHeroInfo>
{
    public string GetHeadIdById(int heroId)
    {
        return GetInfoByID(heroId).m_headId;
    }
}
