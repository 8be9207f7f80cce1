/// <summary>
/// The hero table.
/// </summary>
public class libHeroInfo : BaseLib<SingleHeroInfo>
{
}
