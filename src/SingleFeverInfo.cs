using System.Collections.Generic;

/// <summary>
/// The fever of endless mode: the maps added to its run and the metres run before it comes.
/// </summary>
public class SingleFeverInfo : BaseSingleInfo
{
    public List<int> m_maplist;
    public float m_totalMeter;
}
