using System.Collections.Generic;
using Microsoft.Data.Sqlite;

/// <summary>
/// The battle tools held (DataMgr's tool table), by config id.
/// </summary>
public class DBToolLib
{
    private DataMgr _dataMgr;

    public DBToolLib(DataMgr dataMgr)
    {
        _dataMgr = dataMgr;
    }

    /// <summary>The ids of the tools held (a count above 0).</summary>
    public List<int> GetToolIdList()
    {
        List<int> list = new List<int>();
        using (SqliteCommand cmd = _dataMgr.CreateCommand("SELECT toolId FROM tool WHERE num > 0"))
        using (SqliteDataReader reader = cmd.ExecuteReader())
        {
            while (reader.Read())
            {
                list.Add(reader.GetInt32(0));
            }
        }
        return list;
    }

    /// <summary>Adds num (negative to use some) to the tool's count, which never goes below 0.</summary>
    public void UpdateToolNum(int toolId, int num)
    {
        using (SqliteCommand cmd = _dataMgr.CreateCommand("INSERT INTO tool (toolId, num) VALUES ($toolId, MAX($num, 0)) ON CONFLICT(toolId) DO UPDATE SET num = MAX(num + $num, 0)"))
        {
            cmd.Parameters.AddWithValue("$toolId", toolId);
            cmd.Parameters.AddWithValue("$num", num);
            cmd.ExecuteNonQuery();
        }
    }
}
