/// <summary>
/// Pairs a reward type with the info object it describes, so both can be passed as one value.
/// </summary>
public struct RewardData
{
    public RewardType _type;
    public BaseSingleInfo _info;

    public RewardData(RewardType type, BaseSingleInfo info)
    {
        _type = type;
        _info = info;
    }
}
