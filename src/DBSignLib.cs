using Microsoft.Data.Sqlite;

/// <summary>
/// The signed records (DataMgr's sign table).
/// </summary>
public class DBSignLib
{
    private DataMgr _dataMgr;

    public DBSignLib(DataMgr dataMgr)
    {
        _dataMgr = dataMgr;
    }

    /// <summary>
    /// The record of that id in that table; a record never written is there unsigned, so this
    /// never gives null.
    /// </summary>
    public DBSingleSign GetInfoById(SignTable table, int id)
    {
        using (SqliteCommand cmd = _dataMgr.CreateCommand("SELECT isSigned FROM sign WHERE signTable = $signTable AND id = $id"))
        {
            cmd.Parameters.AddWithValue("$signTable", (int)table);
            cmd.Parameters.AddWithValue("$id", id);
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                bool isSigned = reader.Read() && reader.GetInt32(0) != 0;
                return new DBSingleSign(table, id, isSigned);
            }
        }
    }

    /// <summary>Writes the record, making it when it is new.</summary>
    internal void UpdateSingleInfo(SignTable table, int id, bool isSigned)
    {
        using (SqliteCommand cmd = _dataMgr.CreateCommand("INSERT OR REPLACE INTO sign (signTable, id, isSigned) VALUES ($signTable, $id, $isSigned)"))
        {
            cmd.Parameters.AddWithValue("$signTable", (int)table);
            cmd.Parameters.AddWithValue("$id", id);
            cmd.Parameters.AddWithValue("$isSigned", isSigned ? 1 : 0);
            cmd.ExecuteNonQuery();
        }
    }
}
