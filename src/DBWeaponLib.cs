/*
 * Reads and adds rows of the weapon table, where each owned weapon gets its own autoincrement id,
 * so one weaponId can appear on many rows. Every query shares the SELECT column list and the
 * private Read, which maps columns by position. A hero's m_wearWeaponId names one of these ids.
 */
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

/// <summary>
/// The owned weapons (DataMgr's weapon table).
/// </summary>
public class DBWeaponLib
{
    /// <summary>
    /// The column order here sets the ordinals that Read uses.
    /// </summary>
    private const string SELECT = "SELECT id, weaponId, level, star FROM weapon";

    private DataMgr _dataMgr;

    public DBWeaponLib(DataMgr dataMgr)
    {
        _dataMgr = dataMgr;
    }

    /// <summary>The weapon row of that id, null when there is none.</summary>
    public DBSingleWeapon GetInfoByUid(int uid)
    {
        using (SqliteCommand cmd = _dataMgr.CreateCommand(SELECT + " WHERE id = $id"))
        {
            cmd.Parameters.AddWithValue("$id", uid);
            List<DBSingleWeapon> list = Read(cmd);
            // id is the primary key, so the list holds at most one row.
            return list.Count == 0 ? null : list[0];
        }
    }

    /// <summary>The row added last, null when there is none.</summary>
    public DBSingleWeapon GetLaseInfo()
    {
        // AUTOINCREMENT ids only grow and are never reused, so the highest id is the latest
        // insert: after rows 1, 2 and 3 are added, this returns row 3.
        using (SqliteCommand cmd = _dataMgr.CreateCommand(SELECT + " ORDER BY id DESC LIMIT 1"))
        {
            List<DBSingleWeapon> list = Read(cmd);
            return list.Count == 0 ? null : list[0];
        }
    }

    public List<DBSingleWeapon> GetAllInfo()
    {
        // Sorting by id gives insertion order; an empty table gives an empty list.
        using (SqliteCommand cmd = _dataMgr.CreateCommand(SELECT + " ORDER BY id"))
        {
            return Read(cmd);
        }
    }

    /// <summary>Adds an owned weapon at that level and stars, with upStarNum star-ups done.</summary>
    public void AddSingleInfo(int weaponId, int level, int star, int upStarNum = 0)
    {
        // upStarNum is stored but SELECT leaves it out, so a DBSingleWeapon never carries it.
        using (SqliteCommand cmd = _dataMgr.CreateCommand("INSERT INTO weapon (weaponId, level, star, upStarNum) VALUES ($weaponId, $level, $star, $upStarNum)"))
        {
            cmd.Parameters.AddWithValue("$weaponId", weaponId);
            cmd.Parameters.AddWithValue("$level", level);
            cmd.Parameters.AddWithValue("$star", star);
            cmd.Parameters.AddWithValue("$upStarNum", upStarNum);
            cmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Reads every row into a new list before the reader closes. DBSingleWeapon fields are plain,
    /// so changing one writes nothing back.
    /// </summary>
    private static List<DBSingleWeapon> Read(SqliteCommand cmd)
    {
        List<DBSingleWeapon> list = new List<DBSingleWeapon>();
        using (SqliteDataReader reader = cmd.ExecuteReader())
        {
            while (reader.Read())
            {
                DBSingleWeapon info = new DBSingleWeapon();
                info.m_id = reader.GetInt32(0);
                info.m_weaponId = reader.GetInt32(1);
                info.m_level = reader.GetInt32(2);
                info.m_star = reader.GetInt32(3);
                list.Add(info);
            }
        }
        return list;
    }
}
