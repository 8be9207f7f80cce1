using System.Collections.Generic;

/// <summary>
/// A chapter of the level map: its title and the numbers of its levels, in order.
/// </summary>
public class SingleChapterInfo : BaseSingleInfo
{
    public string m_name;
    public List<int> m_levelList;
}
