using System.Collections.Generic;

/// <summary>
/// A gift pack: its kind, price (m_costType 1 real money, 2 diamonds), whether it sells once, the
/// seconds a time-limited one lasts, its picture and its button icon under Prefab/gift/. The two flags are set by
/// whoever opens the gift box.
/// </summary>
public class SingleGiftInfo : BaseSingleInfo
{
    public string m_name;
    public GiftType m_type;
    public int m_costType;
    public int m_cost;
    public bool m_buyTime;
    public int m_timeLimit;
    public string m_picture;
    public string m_icon;
    public bool m_isHidePrePanel;
    public bool m_isQuitBoxCall;

    // What buying the gift grants: a kind, a config id (for materials, tools and heroes) and a
    // number for each item.
    public List<RewardType> m_rewardTypeList = new List<RewardType>();
    public List<int> m_rewardIdList = new List<int>();
    public List<int> m_rewardNumList = new List<int>();
}
