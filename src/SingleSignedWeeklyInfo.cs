/// <summary>
/// One day of the weekly sign-in: m_number of a reward (m_typeId in the table of its type); a
/// special day shows its own icon under Prefab/signWeekly/.
/// </summary>
public class SingleSignedWeeklyInfo : BaseSingleInfo
{
    public SignRewardType m_type;
    public int m_typeId;
    public int m_number;
    public bool m_isSpecial;
    public string m_icon;
}
