using System.Collections.Generic;

/// <summary>
/// What a hero takes into a battle: the hero, its skills unlocked at its level with the level's
/// bonus skills (m_roleSkillIdList), the level's tool skills, and the worn weapon's skill (-1 for
/// none), score bonus and critical rate.
/// </summary>
public class FightHeroData
{
    public int m_heroId;
    public List<int> m_roleSkillIdList = new List<int>();
    public List<int> m_toolSkillIdList = new List<int>();
    public int m_weaponSkillId = -1;
    public float m_weaponScoreBuf;
    public float m_weaponCri;

    /// <summary>weaponId is -1 for no weapon.</summary>
    public FightHeroData(int heroId, int heroLevel, int weaponId, int weaponLevel)
    {
        ConfigParse configParse = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse;
        m_heroId = heroId;
        SingleHeroInfo hero = configParse.libHeroInfo.GetInfoByID(heroId);
        for (int i = 0; i < hero.m_skillList.Count; i++)
        {
            if (hero.m_roleUnlockLevelList[i] <= heroLevel)
            {
                m_roleSkillIdList.Add(hero.m_skillList[i]);
            }
        }
        SingleHeroLevelInfo level = configParse.libHeroLevelInfo.GetInfoByIdAndLevel(heroId, heroLevel);
        m_roleSkillIdList.AddRange(level.m_additionSkillIdList);
        m_toolSkillIdList.AddRange(level.m_tooleHeightenSkillIdList);
        if (weaponId != -1)
        {
            m_weaponSkillId = configParse.libWeaponInfo.GetInfoByID(weaponId).m_skillId;
            SingleWeaponLevelInfo weaponLevelInfo = configParse.libWeaponLevelInfo.GetInfoByIdAndLevel(weaponId, weaponLevel);
            m_weaponScoreBuf = weaponLevelInfo.m_scrBuff;
            m_weaponCri = weaponLevelInfo.m_criRatio;
        }
    }
}
