/// <summary>
/// The skill effect table.
/// </summary>
public class libSkillEffectInfo : BaseLib<SingleSkillEffectInfo>
{
}
