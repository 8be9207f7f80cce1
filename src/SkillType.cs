/// <summary>
/// The kind of a skill.
/// </summary>
public enum SkillType
{
    TalentSkill,
    /// <summary>Any skill that is not the talent.</summary>
    NormalSkill
}
