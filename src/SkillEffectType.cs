/// <summary>
/// What a skill effect does. Rush, Shield and Super are timed states of the hero (m_time seconds);
/// Bullet is a weapon's tap skill (its bulletNum monsters a tap); the others are buffs read from
/// m_value when the hero is made.
/// </summary>
public enum SkillEffectType
{
    None,
    CreaseBuff,
    DefElement,
    DefendExtraSpeed,
    ExtraGold,
    ExtraScore,
    GetEnergyByTime,
    JumpLevel,
    Magnet,
    NoHazy,
    OverEnergy,
    Rush,
    Silver2Gold,
    Shield,
    Super,
    Bullet
}
