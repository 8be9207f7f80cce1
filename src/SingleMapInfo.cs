using System.Collections.Generic;

/// <summary>
/// The map of a level (920000 + point) or of a mode (1 boss, 2 limit, 3 power, 4 endless): its
/// background, map pieces, speed and, for a level, its boss, coins, cards and end-of-level gifts
/// with the weights of a card, a gift or nothing.
/// </summary>
public class SingleMapInfo : BaseSingleInfo
{
    public string m_bg;
    public List<int> m_mapList;
    public LevelSpecial m_config;
    public float m_speed;
    public int m_bossId;
    public int m_coinReward;
    public List<int> m_cardList;
    public int m_cardWeight;
    public int m_giftWeight;
    public int m_noneWeight;
    public List<int> m_giftIdList;
    public List<int> m_giftWeightList;

    /// <summary>
    /// One of the level's gifts, drawn by their weights; 0 when it has none.
    /// </summary>
    public int GetGiftId()
    {
        int t_total = 0;
        foreach (int weight in m_giftWeightList)
        {
            t_total += weight;
        }
        int t_roll = UnityEngine.Random.Range(0, t_total);
        for (int i = 0; i < m_giftIdList.Count; i++)
        {
            t_roll -= m_giftWeightList[i];
            if (t_roll < 0)
            {
                return m_giftIdList[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// The resource path of the gift's picture.
    /// </summary>
    public string GetGiftPicture(int giftId)
    {
        SingleGiftInfo t_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(giftId);
        return t_info == null ? null : "Prefab/gift/" + t_info.m_picture;
    }
}
