using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's state. The balances, the fighting hero, the weekly sign-in streak, the records and
/// the flags reached through GetDataInt/GetDataString/SetData are kept in PlayerPrefs and read and
/// written through them; a key never written gives the new-save value below. The owned heroes,
/// weapons and passed levels are DataMgr's. The plain fields are the state of this run.
/// </summary>
public class PlayerData : BaseAllSceneSingleton<PlayerData>
{
    /// <summary>Set by the WeChat share's answer.</summary>
    public bool m_isShareSuccessful;

    // What a new save starts with.
    private const int START_COIN = 1000;
    private const int START_DIAMOND = 100;
    private const int START_POWER = 30;
    /// <summary>The hero a new save owns and fights with (DataMgr gives it its row).</summary>
    internal const int FIRST_HERO_ID = 100001;

    /// <summary>The blood of boss mode's boss when it comes back.</summary>
    private const float BOSS_BLOOD = 10000f;
    /// <summary>The weapons boss mode's boss gives when it dies.</summary>
    private static readonly int[] BOSS_REWARD_WEAPON_ID_LIST = { 300001 };

    // The PlayerPrefs keys of the values kept behind properties.
    private const string KEY_COIN = "coin";
    private const string KEY_CUR_LEVEL_POINT = "curLevelPoint";
    /// <summary>The id of the chapter holding the current point.</summary>
    private const string KEY_CUR_LEVEL_MAP = "curLevelMap";
    /// <summary>A level's point id is this plus the level number (910001 is level 1).</summary>
    private const int LEVEL_POINT_BASE = 910000;
    private const string KEY_DIAMOND = "diamond";
    private const string KEY_POWER = "power";
    private const string KEY_CUR_FIGHTING_HERO_ID = "curFightingHeroId";
    private const string KEY_SIGNED_WEEKLY_DAY_COUNT = "signedWeeklyDayCount";
    private const string KEY_BEST_SCORE_ENDLESS = "bestScoreEndless";
    private const string KEY_BEST_DIS_ENDLESS = "bestDisEndless";
    private const string KEY_BEST_SCORE_LIMITE = "bestScoreLimite";
    private const string KEY_REVIVE_TIMES = "reviveTimes";
    private const string KEY_CUR_FREE_TIMES = "curFreeTimes";
    private const string KEY_CUR_SHARE_FOR_W_TIMES = "curShareForWTimes";
    private const string KEY_GETTED_UNI_WEAPON_LIST = "gettedUniWeaponList";
    private const string KEY_BATTLE_BOSS_CUR_BLOOD = "battleBossCurBlood";
    private const string KEY_BATTLE_BOSS_TOTAL_BLOOD = "battleBossTotalBlood";
    /// <summary>Followed by the hero id: 1 once the hero is unlocked.</summary>
    private const string KEY_HERO_UNLOCK = "heroUnlock_";
    /// <summary>The "|"-joined ids of the heroes that reached the stars of the star-unlock hero.</summary>
    private const string KEY_HERO_3STAR_ID_LIST = "hero3StarIdList";
    /// <summary>The boss-mode unlock flag that Main sets.</summary>
    private const string KEY_UNLOCK_FOR_BOSS = "unlockForBoss";

    /// <summary>The message the balance displays listen to; run on every change of coins, diamonds or stamina.</summary>
    private const string MSG_UPDATE_COIN = "updateCoin";

    public BattleModel m_curBattleModel;
    /// <summary>The number of the level chosen on the map (1, 2, ...).</summary>
    public int m_curClickPointName;
    /// <summary>The reward item ids of the current limit-mode run.</summary>
    public List<int> m_limitRewardIdList = new List<int>();
    /// <summary>The seconds of the current limit-mode run.</summary>
    public float m_limitTime;
    /// <summary>The weapon ids the boss gave in the last boss run.</summary>
    public List<int> m_rewardIdListAfterBoss = new List<int>();

    /// <summary>Hero carousel and map may scroll (false while a panel is open).</summary>
    public bool m_canScroll = true;
    /// <summary>The drag that scrolls has started on the scroll area.</summary>
    public bool m_canScrollByMouse;
    /// <summary>A tap on the hero opens HeroInfo.</summary>
    public bool m_canClickHero = true;
    /// <summary>Entering Main opens the endless fight-ready panel at once (set by the end screens).</summary>
    public bool m_openReadyForModel;
    /// <summary>The first trip from Main to the level map loads the map's resources before the scene.</summary>
    public bool m_tempLoadByMain = true;
    /// <summary>The map SelectLevel shows when entered from another scene; 0 for none.</summary>
    public int m_jumpMapId;
    /// <summary>SelectLevel moves on by itself to m_autoMoveMapId (after a win).</summary>
    public bool m_canAutoMoveMap;
    public int m_autoMoveMapId;
    /// <summary>SelectLevel opens the fight-ready panel when it starts.</summary>
    public bool m_openInfoForLevel;
    /// <summary>That panel is for the level just played rather than the next one.</summary>
    public bool m_openInfoForCurLevel;
    /// <summary>The diamonds spent in the current battle.</summary>
    public int m_costDiamondInBattle;
    /// <summary>The battle uses the restricted or trial hero set in m_FightHeroData.</summary>
    public bool m_useTempHero;
    /// <summary>A restricted or trial hero is set in m_FightHeroData.</summary>
    public bool m_isCacheTempHero;
    /// <summary>The trial weapon a battle may offer.</summary>
    public FightHeroData m_tryWeaponData;
    /// <summary>The score of the last limit-mode run.</summary>
    public int m_battleLimitCurScore;
    /// <summary>A free lucky draw was taken in this run.</summary>
    public bool m_hasGetFreeWeapon;
    /// <summary>A weapon was shared in this run.</summary>
    public bool m_hasShareForW;
    /// <summary>The weapon shares a reset allows.</summary>
    public int m_sharForWLimit = 3;
    /// <summary>The boss of boss mode.</summary>
    public int m_battleBosCurBossId = 1;
    private FightHeroData _tempFightHeroData;
    /// <summary>The owned weapons, as last read from DataMgr (RefreshWeaponDataList).</summary>
    public List<DBSingleWeapon> m_weaponDataList;
    /// <summary>The rows of the cloud's endless ranking, best first, as last read (RefreshRankList); empty before.</summary>
    public List<RankInfo> m_endlessRankList = new List<RankInfo>();

    public override void Awake()
    {
        base.Awake();
        // HeroInfo sends these when a hero reaches the level or the stars that unlock another hero.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("unlockHeroByLevel", obj => SetHeroIsUnlock(m_heroInfoByLevel.m_id, true));
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("unlockHeroByHeroStar", obj => SetHeroIsUnlock(m_heroInfoByHeroStar.m_id, true));
        RefreshRankList(null);
    }

    /// <summary>The hero of the hero table unlocked by a hero's level (its m_unlockValue), or null.</summary>
    public SingleHeroInfo m_heroInfoByLevel
    {
        get { return GetHeroInfoByUnlockType(HeroUnlockType.unlock_level); }
    }

    /// <summary>The hero of the hero table unlocked by a hero's stars, or null.</summary>
    public SingleHeroInfo m_heroInfoByHeroStar
    {
        get { return GetHeroInfoByUnlockType(HeroUnlockType.unlock_heroStar); }
    }

    /// <summary>The stars a hero must reach to unlock m_heroInfoByHeroStar.</summary>
    public int m_starNumForUnlockByHeroStar
    {
        get { return int.Parse(m_heroInfoByHeroStar.m_unlockValue); }
    }

    public string m_hero3StarIdList
    {
        get { return PlayerPrefs.GetString(KEY_HERO_3STAR_ID_LIST, string.Empty); }
        set { PlayerPrefs.SetString(KEY_HERO_3STAR_ID_LIST, value); }
    }

    public int m_coin
    {
        get { return PlayerPrefs.GetInt(KEY_COIN, START_COIN); }
        set
        {
            PlayerPrefs.SetInt(KEY_COIN, value);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MSG_UPDATE_COIN, null);
        }
    }

    public int m_diamond
    {
        get { return PlayerPrefs.GetInt(KEY_DIAMOND, START_DIAMOND); }
        set
        {
            PlayerPrefs.SetInt(KEY_DIAMOND, value);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MSG_UPDATE_COIN, null);
        }
    }

    /// <summary>Stamina.</summary>
    public int m_power
    {
        get { return PlayerPrefs.GetInt(KEY_POWER, START_POWER); }
        set
        {
            PlayerPrefs.SetInt(KEY_POWER, value);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MSG_UPDATE_COIN, null);
        }
    }

    /// <summary>The hero chosen for battle.</summary>
    public int m_curFightingHeroId
    {
        get { return PlayerPrefs.GetInt(KEY_CUR_FIGHTING_HERO_ID, FIRST_HERO_ID); }
        set { PlayerPrefs.SetInt(KEY_CUR_FIGHTING_HERO_ID, value); }
    }

    /// <summary>The days signed in the current week, 0 to 6.</summary>
    public int m_signedWeeklyDayCount
    {
        get { return PlayerPrefs.GetInt(KEY_SIGNED_WEEKLY_DAY_COUNT, 0); }
        set { PlayerPrefs.SetInt(KEY_SIGNED_WEEKLY_DAY_COUNT, value); }
    }

    public int m_bestScoreEndless
    {
        get { return PlayerPrefs.GetInt(KEY_BEST_SCORE_ENDLESS, 0); }
        set { PlayerPrefs.SetInt(KEY_BEST_SCORE_ENDLESS, value); }
    }

    /// <summary>The boss's remaining blood, kept from run to run.</summary>
    public float m_battleBossCurBlood
    {
        get { return PlayerPrefs.GetFloat(KEY_BATTLE_BOSS_CUR_BLOOD, 0f); }
        set { PlayerPrefs.SetFloat(KEY_BATTLE_BOSS_CUR_BLOOD, value); }
    }

    public float m_battleBossTotalBlood
    {
        get { return PlayerPrefs.GetFloat(KEY_BATTLE_BOSS_TOTAL_BLOOD, 0f); }
        set { PlayerPrefs.SetFloat(KEY_BATTLE_BOSS_TOTAL_BLOOD, value); }
    }

    /// <summary>
    /// What the next battle's hero takes in: the restricted or trial hero set here while
    /// m_useTempHero, else the fighting hero at its level with the weapon it wears.
    /// </summary>
    public FightHeroData m_FightHeroData
    {
        get
        {
            if (m_useTempHero)
            {
                return _tempFightHeroData;
            }
            DataMgr dataMgr = BaseAllSceneSingleton<DataMgr>.GetInstance();
            DBSingleHero hero = dataMgr.m_dbHeroLib.GetInfoByHeroId(m_curFightingHeroId);
            DBSingleWeapon weapon = dataMgr.m_dbWeaponLib.GetInfoByUid(hero.m_wearWeaponId);
            return new FightHeroData(hero.m_id, hero.m_heroLevel, weapon == null ? -1 : weapon.m_weaponId, weapon == null ? -1 : weapon.m_level);
        }
        set { _tempFightHeroData = value; }
    }

    /// <summary>The free lucky draws used since the last reset.</summary>
    public int m_curFreeTimes
    {
        get { return PlayerPrefs.GetInt(KEY_CUR_FREE_TIMES, 0); }
        set { PlayerPrefs.SetInt(KEY_CUR_FREE_TIMES, value); }
    }

    /// <summary>The weapon shares used since the last reset.</summary>
    public int m_curShareForWTimes
    {
        get { return PlayerPrefs.GetInt(KEY_CUR_SHARE_FOR_W_TIMES, 0); }
        set { PlayerPrefs.SetInt(KEY_CUR_SHARE_FOR_W_TIMES, value); }
    }

    /// <summary>The weapons that can be drawn only once (m_unique in the weapon table).</summary>
    public List<int> m_uniWeaponIdList
    {
        get
        {
            return BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.m_infoList.FindAll(info => info.m_unique).ConvertAll(info => info.m_id);
        }
    }

    /// <summary>The "|"-joined ids of the once-only weapons drawn; setting an id adds it.</summary>
    public string m_gettedUniWeaponList
    {
        get { return PlayerPrefs.GetString(KEY_GETTED_UNI_WEAPON_LIST, string.Empty); }
        set { PlayerPrefs.SetString(KEY_GETTED_UNI_WEAPON_LIST, m_gettedUniWeaponList + "|" + value); }
    }

    /// <summary>The revive chances bought and not used.</summary>
    public int m_reviveTimes
    {
        get { return PlayerPrefs.GetInt(KEY_REVIVE_TIMES, 0); }
        set { PlayerPrefs.SetInt(KEY_REVIVE_TIMES, value); }
    }

    public int m_bestScoreLimite
    {
        get { return PlayerPrefs.GetInt(KEY_BEST_SCORE_LIMITE, 0); }
        set { PlayerPrefs.SetInt(KEY_BEST_SCORE_LIMITE, value); }
    }

    /// <summary>The best endless distance in metres.</summary>
    public float m_bestDisEndless
    {
        get { return PlayerPrefs.GetFloat(KEY_BEST_DIS_ENDLESS, 0f); }
        set { PlayerPrefs.SetFloat(KEY_BEST_DIS_ENDLESS, value); }
    }

    /// <summary>The boosts held for the next battle (tool ids): the tools held in DataMgr's tool table.</summary>
    public List<int> m_toolIdList
    {
        get { return BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.GetToolIdList(); }
    }

    /// <summary>The chapters of the level map by map index (see libChapterInfo).</summary>
    public Dictionary<int, SingleChapterInfo> m_mapDataList
    {
        get
        {
            Dictionary<int, SingleChapterInfo> dic = new Dictionary<int, SingleChapterInfo>();
            List<SingleChapterInfo> list = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.m_infoList;
            for (int i = 0; i < list.Count; i++)
            {
                dic.Add(i + 1, list[i]);
            }
            return dic;
        }
    }

    /// <summary>Boss mode is unlocked (Main's "unlockForBoss" flag).</summary>
    public bool m_isBossModelUnlock
    {
        get { return GetDataInt(KEY_UNLOCK_FOR_BOSS) != 0; }
    }

    /// <summary>The highest level passed, 0 before the first; from DataMgr's passed levels.</summary>
    public int m_passLevelName
    {
        get { return BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.GetMaxPassLevelName(); }
    }

    /// <summary>The stars won over all passed levels; from DataMgr's passed levels.</summary>
    public int m_totalLevelStar
    {
        get { return BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.GetTotalStar(); }
    }

    /// <summary>
    /// The level just won (m_curClickPointName) is passed, and the map's current point moves on to
    /// the next level's point when it was behind.
    /// </summary>
    public void UpdateCurPointId()
    {
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.AddPassLevel(m_curClickPointName);
        int nextPoint = LEVEL_POINT_BASE + m_curClickPointName + 1;
        if (GetDataInt(KEY_CUR_LEVEL_POINT) < nextPoint)
        {
            SetData(KEY_CUR_LEVEL_POINT, nextPoint);
            SingleChapterInfo chapter = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.GetInfoByLevel(m_curClickPointName + 1);
            if (chapter != null)
            {
                SetData(KEY_CUR_LEVEL_MAP, chapter.m_id);
            }
        }
    }

    /// <summary>The level map opens on the chapter of the level just played, with its fight-ready panel.</summary>
    public void SetJumpToCurLevel()
    {
        m_jumpMapId = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.GetInfoByLevel(m_curClickPointName).m_id;
        m_openInfoForLevel = true;
    }

    /// <summary>The boosts bought are held in DataMgr's tool table from the buy on; nothing is left to keep.</summary>
    public void UpdateBuffDB()
    {
    }

    public void RefreshWeaponDataList()
    {
        m_weaponDataList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetAllInfo();
    }

    /// <summary>
    /// The place of the best endless score in the cloud's ranking, read when the game starts (Awake);
    /// empty with no ranking rows.
    /// </summary>
    public string GetRankByType(RankType type)
    {
        if (m_endlessRankList.Count == 0)
        {
            return string.Empty;
        }
        return (m_endlessRankList.FindAll(row => row.score > m_bestScoreEndless).Count + 1).ToString();
    }

    /// <summary>Reads the cloud's endless ranking into m_endlessRankList, then runs dgtDone.</summary>
    public void RefreshRankList(System.Action dgtDone)
    {
        SDKManager.GetBmobUnity().FindAll<RankInfo>(RankInfo.TABLE_NAME, (rows, exception) =>
        {
            if (exception != null)
            {
                GameLog.GLogWarning(this, "rank list: " + exception.Message);
                return;
            }
            rows.Sort((a, b) => b.score.CompareTo(a.score));
            m_endlessRankList = rows;
            if (dgtDone != null)
            {
                dgtDone();
            }
        });
    }

    /// <summary>Adds num of the material to DataMgr's material table.</summary>
    public void AddMaterialToDB(int materialId, int num = 1)
    {
        using (Microsoft.Data.Sqlite.SqliteCommand cmd = BaseAllSceneSingleton<DataMgr>.GetInstance().CreateCommand("INSERT INTO material (materialId, num) VALUES ($materialId, $num) ON CONFLICT(materialId) DO UPDATE SET num = num + $num"))
        {
            cmd.Parameters.AddWithValue("$materialId", materialId);
            cmd.Parameters.AddWithValue("$num", num);
            cmd.ExecuteNonQuery();
        }
    }

    /// <summary>The saved int under key, 0 when never set.</summary>
    public int GetDataInt(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    /// <summary>The saved string under key, string.Empty when never set.</summary>
    public string GetDataString(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public void SetData(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public void SetData(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// An owned hero is unlocked; another one is once its unlock flag is saved.
    /// </summary>
    public bool IsHeroUnlock(int heroId)
    {
        if (BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.hasOwnHero(heroId))
        {
            return true;
        }
        return PlayerPrefs.GetInt(KEY_HERO_UNLOCK + heroId, 0) != 0;
    }

    public void SetHeroIsUnlock(int heroId, bool isUnlock)
    {
        PlayerPrefs.SetInt(KEY_HERO_UNLOCK + heroId, isUnlock ? 1 : 0);
    }

    private SingleHeroInfo GetHeroInfoByUnlockType(HeroUnlockType type)
    {
        return BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.m_infoList.Find(info => info.m_unlockType == type);
    }

    /// <summary>
    /// The config id of the weapon the fighting hero wears; -1 when the hero is not owned or wears
    /// none.
    /// </summary>
    public int GetCurWeaponId()
    {
        DataMgr dataMgr = BaseAllSceneSingleton<DataMgr>.GetInstance();
        DBSingleHero hero = dataMgr.m_dbHeroLib.GetInfoByHeroId(m_curFightingHeroId);
        if (hero == null || hero.m_wearWeaponId == 0)
        {
            return -1;
        }
        DBSingleWeapon weapon = dataMgr.m_dbWeaponLib.GetInfoByUid(hero.m_wearWeaponId);
        if (weapon == null)
        {
            return -1;
        }
        return weapon.m_weaponId;
    }

    /// <summary>Readies the boss fight: a boss with no blood left (a new save's, or one killed) comes back whole.</summary>
    public void SetTempBossData()
    {
        if (m_battleBossCurBlood <= 0)
        {
            m_battleBossTotalBlood = BOSS_BLOOD;
            m_battleBossCurBlood = BOSS_BLOOD;
        }
    }

    /// <summary>
    /// After a boss fight: a boss with no blood left gives its reward weapons (owned at once and
    /// listed for EndBoss); the next fight brings it back whole (SetTempBossData).
    /// </summary>
    public void RefreshBattleBossRewardState()
    {
        m_rewardIdListAfterBoss.Clear();
        if (m_battleBossCurBlood > 0)
        {
            return;
        }
        foreach (int weaponId in BOSS_REWARD_WEAPON_ID_LIST)
        {
            SingleWeaponInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(weaponId);
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(weaponId, info.m_sLevel, info.m_sStar);
            m_rewardIdListAfterBoss.Add(weaponId);
        }
        RefreshWeaponDataList();
    }

    /// <summary>Clears what the last boss run left (its rewards).</summary>
    public void ResetTmpBossData()
    {
        m_rewardIdListAfterBoss.Clear();
    }

    /// <summary>Clears what the last limit-mode run left (its rewards).</summary>
    public void ResetTempLimitData()
    {
        m_limitRewardIdList.Clear();
    }
}
