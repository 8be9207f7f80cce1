/// <summary>
/// The kind of a skill.
/// </summary>
public enum SkillType
{
    TalentSkill
}
