/// <summary>
/// The skill table.
/// </summary>
public class libSkillInfo : BaseLib<SingleSkillInfo>
{
}
