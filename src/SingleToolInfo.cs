using System.Collections.Generic;

/// <summary>
/// A battle tool; its icon under Prefab/skill/ and the skill effects it brings into a battle.
/// </summary>
public class SingleToolInfo : BaseSingleInfo
{
    public string m_icon;
    public List<int> m_skillIdList = new List<int>();
}
