using System.Collections.Generic;

/// <summary>
/// A level (910000 + point) or a mode (1 boss, 2 limit, 3 power, 4 endless): the stamina it costs,
/// its restricted hero (-1 for none) and its rewards (item ids and counts).
/// </summary>
public class SingleLevelInfo : BaseSingleInfo
{
    public int m_power;
    public int m_restrict;
    public List<int> m_rewardIdList;
    public List<int> m_rewardNumList;
}
