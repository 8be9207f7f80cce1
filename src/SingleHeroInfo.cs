using System.Collections.Generic;

/// <summary>
/// A hero: name, texts, head icon under Prefab/head/, stars, the star-up fragment counts, the
/// skills (talent first) with the level each unlocks at, and how it is unlocked (m_unlockCostValue:
/// the gift id for unlock_gift, else the price in m_unlockCostType; m_unlockValue: the level or the
/// stars another hero must reach for unlock_level and unlock_heroStar). m_lockCostValue buys it
/// outright at m_elevel.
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
    public CallCostType m_unlockCostType;
    public string m_unlockValue;
    public CallCostType m_lockCostType;
    public int m_lockCostValue;
    public int m_elevel;
    public int m_hp;
    public Attr m_element;
    public int m_recommend;
    public List<int> m_roleUnlockLevelList;
}
