using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The local database: one SQLite file in the save folder, opened when the manager wakes (m_db), with a
/// table for each kind of record (owned heroes, weapons, tools, materials, signs, gifts, passed
/// levels, activities) and a lib over each table the scripts read. A save without the file is a new save: the
/// file is made with its tables and the first hero owned.
/// </summary>
public class DataMgr : BaseAllSceneSingleton<DataMgr>
{
    private const string DB_FILE_NAME = "game.db";

    private static readonly string[] SCHEMA =
    {
        // Owned heroes, one row a hero; wearWeaponId is the weapon row's id, 0 for none.
        "CREATE TABLE IF NOT EXISTS hero (heroId INTEGER PRIMARY KEY, heroLevel INTEGER NOT NULL, upStarNum INTEGER NOT NULL, wearWeaponId INTEGER NOT NULL DEFAULT 0)",
        // Owned weapons, one row each (the same weapon may be owned more than once).
        "CREATE TABLE IF NOT EXISTS weapon (id INTEGER PRIMARY KEY AUTOINCREMENT, weaponId INTEGER NOT NULL, level INTEGER NOT NULL, star INTEGER NOT NULL, upStarNum INTEGER NOT NULL DEFAULT 0)",
        // Battle tools and hero materials held, by config id.
        "CREATE TABLE IF NOT EXISTS tool (toolId INTEGER PRIMARY KEY, num INTEGER NOT NULL)",
        "CREATE TABLE IF NOT EXISTS material (materialId INTEGER PRIMARY KEY, num INTEGER NOT NULL)",
        // Signed records: signTable is a SignTable value, id the record's config id.
        "CREATE TABLE IF NOT EXISTS sign (signTable INTEGER NOT NULL, id INTEGER NOT NULL, isSigned INTEGER NOT NULL, PRIMARY KEY (signTable, id))",
        // Active time-limited gifts and when each started.
        "CREATE TABLE IF NOT EXISTS gift (giftId INTEGER PRIMARY KEY, startTime TEXT NOT NULL)",
        // Passed levels by number, with the stars won.
        "CREATE TABLE IF NOT EXISTS point (levelName INTEGER PRIMARY KEY, star INTEGER NOT NULL)",
        // The progress of each activity, by activity id.
        "CREATE TABLE IF NOT EXISTS activity (activityId INTEGER PRIMARY KEY, value INTEGER NOT NULL)"
    };

    public DBHeroLib m_dbHeroLib;
    public DBWeaponLib m_dbWeaponLib;
    public DBSignLib m_dbSignLib;
    public DBGiftLib m_dbGiftLib;
    public DBPointLib m_dbPointLib;
    public DBToolLib m_dbToolLib;
    public DBMaterialLib m_dbMaterialLib;
    public DBActivityLib m_dbActivityLib;
    public DBAccess m_db;

    public override void Awake()
    {
        base.Awake();
        string path = Path.Combine(Application.persistentDataPath, DB_FILE_NAME);
        bool isNewSave = !File.Exists(path);

        m_db = new DBAccess(path);
        m_db.OpenDB();
        foreach (string sql in SCHEMA)
        {
            using (SqliteCommand cmd = CreateCommand(sql))
            {
                cmd.ExecuteNonQuery();
            }
        }

        m_dbHeroLib = new DBHeroLib(this);
        m_dbWeaponLib = new DBWeaponLib(this);
        m_dbSignLib = new DBSignLib(this);
        m_dbGiftLib = new DBGiftLib(this);
        m_dbPointLib = new DBPointLib(this);
        m_dbToolLib = new DBToolLib(this);
        m_dbMaterialLib = new DBMaterialLib(this);
        m_dbActivityLib = new DBActivityLib(this);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateActivityDB", HandleUpdateActivityDB);

        if (isNewSave)
        {
            m_dbHeroLib.AddSingleInfo(PlayerData.FIRST_HERO_ID, 1, 0);
            GameLog.Glog(this, "new save: " + path);
        }
    }

    /// <summary>Counts the activity progress sent, and the home screen's activity red dot follows.</summary>
    private void HandleUpdateActivityDB(object data)
    {
        m_dbActivityLib.UpdateActivity((ActivityData)data);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateTip", ButtonType.bt_activity);
    }

    void OnDestroy()
    {
        if (m_db != null)
        {
            m_db.CloseDB();
            m_db = null;
        }
    }

    /// <summary>A command on the open database; values go in as $name parameters.</summary>
    internal SqliteCommand CreateCommand(string sql)
    {
        return m_db.CreateCommand(sql);
    }
}
