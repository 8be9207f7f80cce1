using System.Collections.Generic;

/// <summary>
/// The fever of endless mode: the maps added to its run.
/// </summary>
public class SingleFeverInfo : BaseSingleInfo
{
    public List<int> m_maplist;
}
