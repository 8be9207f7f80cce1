using Microsoft.Data.Sqlite;

/// <summary>
/// The progress of each activity (DataMgr's activity table), by activity id; whether its rewards
/// were claimed is a record of SignTable.ACTIVITY.
/// </summary>
public class DBActivityLib
{
    private DataMgr _dataMgr;

    public DBActivityLib(DataMgr dataMgr)
    {
        _dataMgr = dataMgr;
    }

    /// <summary>The progress counted so far, 0 before any.</summary>
    public int GetValue(int activityId)
    {
        using (SqliteCommand cmd = _dataMgr.CreateCommand("SELECT value FROM activity WHERE activityId = $activityId"))
        {
            cmd.Parameters.AddWithValue("$activityId", activityId);
            object value = cmd.ExecuteScalar();
            return value == null ? 0 : System.Convert.ToInt32(value);
        }
    }

    /// <summary>
    /// Counts the progress sent with "updateActivityDB" for each activity of its kind, hero and mode.
    /// </summary>
    public void UpdateActivity(ActivityData data)
    {
        foreach (SingleActivityInfo info in BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libActivityInfo.m_infoList)
        {
            if (info.m_type != data.m_type
                || (info.m_heroId != 0 && info.m_heroId != data.m_heroId)
                || (info.m_model != BattleModel.NULL && info.m_model != data.m_model))
            {
                continue;
            }
            using (SqliteCommand cmd = _dataMgr.CreateCommand("INSERT INTO activity (activityId, value) VALUES ($activityId, $value) ON CONFLICT(activityId) DO UPDATE SET value = value + $value"))
            {
                cmd.Parameters.AddWithValue("$activityId", info.m_id);
                cmd.Parameters.AddWithValue("$value", data.m_value);
                cmd.ExecuteNonQuery();
            }
        }
    }

    /// <summary>The activity is reached and its rewards are not claimed yet.</summary>
    public bool IsRewardWaiting(SingleActivityInfo info)
    {
        return GetValue(info.m_id) >= info.m_target && !_dataMgr.m_dbSignLib.GetInfoById(SignTable.ACTIVITY, info.m_id).m_isSigned;
    }

    /// <summary>Some activity's rewards wait to be claimed (the home screen's activity red dot).</summary>
    public bool HasRewardWaiting()
    {
        return BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libActivityInfo.m_infoList.Exists(IsRewardWaiting);
    }
}
