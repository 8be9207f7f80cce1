/// <summary>
/// The bosses, by the id the map table and the boss mode name them with.
/// </summary>
public enum BossType
{
    None,
    Boss1
}
