/*
 * Reads and writes rows of the hero table, one parameterised command per call on DataMgr's shared
 * connection. A hero is owned exactly when its heroId row exists. DBSingleHero's setters call
 * UpdateSingleInfo, so changing a returned row writes it back at once.
 */
using Microsoft.Data.Sqlite;

/// <summary>
/// The owned heroes (DataMgr's hero table).
/// </summary>
public class DBHeroLib
{
    private DataMgr _dataMgr;

    public DBHeroLib(DataMgr dataMgr)
    {
        _dataMgr = dataMgr;
    }

    public bool hasOwnHero(int heroId)
    {
        return GetInfoByHeroId(heroId) != null;
    }

    /// <summary>The owned hero's row, null when the hero is not owned.</summary>
    public DBSingleHero GetInfoByHeroId(int heroId)
    {
        // heroId is the primary key, so one Read is enough.
        using (SqliteCommand cmd = _dataMgr.CreateCommand("SELECT heroId, heroLevel, upStarNum, wearWeaponId FROM hero WHERE heroId = $heroId"))
        {
            cmd.Parameters.AddWithValue("$heroId", heroId);
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                if (!reader.Read())
                {
                    return null;
                }
                // The SELECT's column order fixes ordinals 0 to 3 and must match the constructor's
                // argument order.
                return new DBSingleHero(reader.GetInt32(0), reader.GetInt32(1), reader.GetInt32(2), reader.GetInt32(3));
            }
        }
    }

    /// <summary>Writes the row's values back.</summary>
    internal void UpdateSingleInfo(DBSingleHero info)
    {
        // Writes all three columns from the object; a hero with no row is left absent, since the
        // UPDATE matches nothing.
        using (SqliteCommand cmd = _dataMgr.CreateCommand("UPDATE hero SET heroLevel = $heroLevel, upStarNum = $upStarNum, wearWeaponId = $wearWeaponId WHERE heroId = $heroId"))
        {
            cmd.Parameters.AddWithValue("$heroLevel", info.m_heroLevel);
            cmd.Parameters.AddWithValue("$upStarNum", info.m_upStarNum);
            cmd.Parameters.AddWithValue("$wearWeaponId", info.m_wearWeaponId);
            cmd.Parameters.AddWithValue("$heroId", info.m_id);
            cmd.ExecuteNonQuery();
        }
    }

    /// <summary>Owns the hero; a hero already owned keeps its row.</summary>
    public void AddSingleInfo(int heroId, int heroLevel, int upStarNum)
    {
        // INSERT OR IGNORE skips on the heroId key, so adding again keeps the old level and stars;
        // a new hero wears no weapon (0).
        using (SqliteCommand cmd = _dataMgr.CreateCommand("INSERT OR IGNORE INTO hero (heroId, heroLevel, upStarNum, wearWeaponId) VALUES ($heroId, $heroLevel, $upStarNum, 0)"))
        {
            cmd.Parameters.AddWithValue("$heroId", heroId);
            cmd.Parameters.AddWithValue("$heroLevel", heroLevel);
            cmd.Parameters.AddWithValue("$upStarNum", upStarNum);
            cmd.ExecuteNonQuery();
        }
    }
}
