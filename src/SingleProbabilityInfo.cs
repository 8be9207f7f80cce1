using System.Collections.Generic;

/// <summary>
/// The weapons of a star (m_id is the star) and the chance of drawing that star from the bronze box
/// (m_probability1), the lucky box (m_probability2) and the supreme box (m_probability3).
/// </summary>
public class SingleProbabilityInfo : BaseSingleInfo
{
    public double m_probability1;
    public double m_probability2;
    public double m_probability3;
    public List<int> m_weaponIdList = new List<int>();
}
