/// <summary>
/// The lucky box table: 1 the lucky box, 2 the bronze box, 3 the supreme box.
/// </summary>
public class libBoxRewardInfo : BaseLib<SingleBoxRewardInfo>
{
}
