/// <summary>
/// How a hero is unlocked.
/// </summary>
public enum HeroUnlockType
{
    unlock_login,
    unlock_gift,
    unlock_heroClips,
    unlock_beatBoss,
    /// <summary>Unlocked when a hero reaches the level in m_unlockValue (PlayerData.m_heroInfoByLevel).</summary>
    unlock_level,
    /// <summary>Unlocked when a hero reaches the stars in m_unlockValue (PlayerData.m_heroInfoByHeroStar).</summary>
    unlock_heroStar
}
