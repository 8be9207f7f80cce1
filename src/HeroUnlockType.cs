/// <summary>
/// How a hero is unlocked.
/// </summary>
public enum HeroUnlockType
{
    unlock_login,
    unlock_gift,
    unlock_heroClips,
    unlock_beatBoss
}
