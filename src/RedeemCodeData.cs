using System.Collections.Generic;

/// <summary>
/// The rewards of a redeem code, sent with "redeemCodeReward": types (ActivityRewardType values),
/// ids and counts, read by the same index.
/// </summary>
public class RedeemCodeData
{
    public List<int> m_typeList;
    public List<int> m_idList;
    public List<int> m_countList;

    public RedeemCodeData(List<int> types, List<int> ids, List<int> counts)
    {
        m_typeList = types;
        m_idList = ids;
        m_countList = counts;
    }
}
