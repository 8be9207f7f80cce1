using System.Collections.Generic;

/// <summary>
/// A hero: name, texts, head icon under Prefab/head/, stars, the star-up fragment counts, the
/// skills (talent first) and how it is unlocked (m_unlockCostValue: the gift id for unlock_gift).
/// </summary>
public class SingleHeroInfo : BaseSingleInfo
{
    public string m_name;
    public string m_des;
    public string m_unlockDes;
    public string m_headId;
    public int m_sstar;
    public int m_estar;
    public List<int> m_upStarList;
    public List<int> m_skillList;
    public HeroUnlockType m_unlockType;
    public int m_unlockCostValue;
}
