/// <summary>
/// The limit mode's panel in the "BattleLimit" lobby. SetFightData hands the run's data to the
/// battle: its time and the materials it can drop (every material of the item table).
/// </summary>
public class LimitModelInfoPanel : BaseSingleSceneSingleton<LimitModelInfoPanel>
{
    private const float LIMIT_TIME = 30f;

    public void SetFightData()
    {
        PlayerData playerData = BaseAllSceneSingleton<PlayerData>.GetInstance();
        playerData.m_limitTime = LIMIT_TIME;
        playerData.m_limitRewardIdList.Clear();
        foreach (SingleItemInfo item in BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.m_infoList)
        {
            playerData.m_limitRewardIdList.Add(item.m_id);
        }
    }
}
