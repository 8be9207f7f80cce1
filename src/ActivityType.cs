/// <summary>
/// The kinds of activity progress.
/// </summary>
public enum ActivityType
{
    CHARGE_DIAMOND,
    EXPEND_DIAMOND,
    HERO_MODEL_DISTANCE,
    HERO_MODEL_ROUND
}
