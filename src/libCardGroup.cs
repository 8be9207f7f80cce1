/// <summary>
/// The card group table.
/// </summary>
public class libCardGroup : BaseLib<SingleCardGroupInfo>
{
}
