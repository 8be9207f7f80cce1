/// <summary>
/// The weekly sign-in table, 7 rows a week.
/// </summary>
public class libSignedWeeklyInfo : BaseLib<SingleSignedWeeklyInfo>
{
}
