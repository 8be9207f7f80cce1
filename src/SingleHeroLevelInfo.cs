using System.Collections.Generic;

/// <summary>
/// One level of a hero (m_id is the hero id): its stars and what the next level costs, one entry
/// per cost ("gold", or an item id, with the count); the bonus skills (coin %, score %) and the
/// tool skills it gives.
/// </summary>
public class SingleHeroLevelInfo : BaseSingleInfo
{
    public int m_level;
    public int m_star;
    public List<Dictionary<string, int>> m_costList;
    public List<int> m_additionSkillIdList;
    public List<int> m_tooleHeightenSkillIdList;
}
