/// <summary>
/// A lucky box: its name, the free draws it gives before the reset (the lucky box) and the diamonds
/// of one draw and of ten.
/// </summary>
public class SingleBoxRewardInfo : BaseSingleInfo
{
    public string m_name;
    public int m_freeTimes;
    public int m_onceCost;
    public int m_tenCost;
}
