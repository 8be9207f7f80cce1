using Microsoft.Data.Sqlite;

/// <summary>
/// The hero materials held (DataMgr's material table), by item id.
/// </summary>
public class DBMaterialLib
{
    private DataMgr _dataMgr;

    public DBMaterialLib(DataMgr dataMgr)
    {
        _dataMgr = dataMgr;
    }

    /// <summary>The material's row; one never held is there with 0, so this never gives null.</summary>
    public DBSingleMaterial GetInfoById(int materialId)
    {
        using (SqliteCommand cmd = _dataMgr.CreateCommand("SELECT num FROM material WHERE materialId = $materialId"))
        {
            cmd.Parameters.AddWithValue("$materialId", materialId);
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                return new DBSingleMaterial(materialId, reader.Read() ? reader.GetInt32(0) : 0);
            }
        }
    }

    /// <summary>Writes the row, making it when it is new.</summary>
    internal void UpdateSingleInfo(DBSingleMaterial info)
    {
        using (SqliteCommand cmd = _dataMgr.CreateCommand("INSERT OR REPLACE INTO material (materialId, num) VALUES ($materialId, $num)"))
        {
            cmd.Parameters.AddWithValue("$materialId", info.m_id);
            cmd.Parameters.AddWithValue("$num", info.m_num);
            cmd.ExecuteNonQuery();
        }
    }
}
