using System;
using Microsoft.Data.Sqlite;

/// <summary>
/// The passed levels (DataMgr's point table), by level number.
/// </summary>
public class DBPointLib
{
    private DataMgr _dataMgr;

    public DBPointLib(DataMgr dataMgr)
    {
        _dataMgr = dataMgr;
    }

    public bool IsPassLevelByName(int levelName)
    {
        using (SqliteCommand cmd = _dataMgr.CreateCommand("SELECT 1 FROM point WHERE levelName = $levelName"))
        {
            cmd.Parameters.AddWithValue("$levelName", levelName);
            return cmd.ExecuteScalar() != null;
        }
    }

    /// <summary>The highest level number passed, 0 when none.</summary>
    internal int GetMaxPassLevelName()
    {
        using (SqliteCommand cmd = _dataMgr.CreateCommand("SELECT COALESCE(MAX(levelName), 0) FROM point"))
        {
            return Convert.ToInt32(cmd.ExecuteScalar());
        }
    }

    /// <summary>The stars won over all passed levels.</summary>
    internal int GetTotalStar()
    {
        using (SqliteCommand cmd = _dataMgr.CreateCommand("SELECT COALESCE(SUM(star), 0) FROM point"))
        {
            return Convert.ToInt32(cmd.ExecuteScalar());
        }
    }

    /// <summary>Records the level as passed; a level passed before keeps its row.</summary>
    internal void AddPassLevel(int levelName)
    {
        using (SqliteCommand cmd = _dataMgr.CreateCommand("INSERT OR IGNORE INTO point (levelName, star) VALUES ($levelName, 0)"))
        {
            cmd.Parameters.AddWithValue("$levelName", levelName);
            cmd.ExecuteNonQuery();
        }
    }
}
