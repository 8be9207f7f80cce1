using Microsoft.Data.Sqlite;

/// <summary>
/// The active time-limited gifts (DataMgr's gift table).
/// </summary>
public class DBGiftLib
{
    private DataMgr _dataMgr;

    public DBGiftLib(DataMgr dataMgr)
    {
        _dataMgr = dataMgr;
    }

    /// <summary>The gift's row, null when the gift is not active.</summary>
    public DBSingleGift GetDBById(int giftId)
    {
        using (SqliteCommand cmd = _dataMgr.CreateCommand("SELECT giftId, startTime FROM gift WHERE giftId = $giftId"))
        {
            cmd.Parameters.AddWithValue("$giftId", giftId);
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                if (!reader.Read())
                {
                    return null;
                }
                DBSingleGift info = new DBSingleGift();
                info.m_id = reader.GetInt32(0);
                info.m_startTime = reader.GetString(1);
                return info;
            }
        }
    }
}
