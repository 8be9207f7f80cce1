/// <summary>
/// What is special about a level map: a boss level ends with the boss.
/// </summary>
public enum LevelSpecial
{
    Normal,
    Boss
}
