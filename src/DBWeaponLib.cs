using Microsoft.Data.Sqlite;

/// <summary>
/// The owned weapons (DataMgr's weapon table).
/// </summary>
public class DBWeaponLib
{
    private DataMgr _dataMgr;

    public DBWeaponLib(DataMgr dataMgr)
    {
        _dataMgr = dataMgr;
    }

    /// <summary>The weapon row of that id, null when there is none.</summary>
    public DBSingleWeapon GetInfoByUid(int uid)
    {
        using (SqliteCommand cmd = _dataMgr.CreateCommand("SELECT id, weaponId FROM weapon WHERE id = $id"))
        {
            cmd.Parameters.AddWithValue("$id", uid);
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                if (!reader.Read())
                {
                    return null;
                }
                DBSingleWeapon info = new DBSingleWeapon();
                info.m_id = reader.GetInt32(0);
                info.m_weaponId = reader.GetInt32(1);
                return info;
            }
        }
    }
}
