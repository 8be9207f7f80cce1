/*
 * Turns the json rows that ResMgr loaded into one typed lib per config table, each found by its
 * table name. ConfigMgr makes one instance and calls Parse once, then sets m_isLoadFinish, so
 * every field below is filled before that flag is on. A table that is absent still gives an empty
 * lib and a warning, never a null field.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Every config table, parsed from the json tables of the same name.
/// </summary>
public class ConfigParse
{
    public libTipInfo libTipInfo;
    public libGiftInfo libGiftInfo;
    public libShopInfo libShopInfo;
    public libFuncUnlock libFuncUnlock;
    public libToolStoreInfo libToolStoreInfo;
    public libLevelInfo libLevelInfo;
    public libMapInfo libMapInfo;
    public libFever libFever;
    public libHeroInfo libHeroInfo;
    public libHeroLevelInfo libHeroLevelInfo;
    public libSkillInfo libSkillInfo;
    public libSkillEffectInfo libSKillEffectInfo;
    public libSignedWeeklyInfo libSignedWeeklyInfo;
    public libItemInfo libItemInfo;
    public libWeaponInfo libWeaponInfo;
    public libToolInfo libToolInfo;
    public libRWStoreInfo libRWStoreInfo;
    public libWeaponLevelInfo libWeaponLevelInfo;
    public libChapterInfo libChapterInfo;
    public libCardGroup libCardGroup;
    public libBoxRewardInfo libBoxRewardInfo;
    public libProbabilityInfo libProbabilityInfo;
    public libActivityInfo libActivityInfo;

    /// <summary>
    /// Each table is loaded by its own call, and the callback runs once at the end, after all of
    /// them.
    /// </summary>
    public void Parse(Dictionary<string, MyJson.JsonNode_Array> tables, Action<int> dgtSingleCfgLoadFinish)
    {
        libTipInfo = Load<libTipInfo>(tables, "tip");
        libGiftInfo = Load<libGiftInfo>(tables, "gift");
        libShopInfo = Load<libShopInfo>(tables, "shop");
        libFuncUnlock = Load<libFuncUnlock>(tables, "funcUnlock");
        libToolStoreInfo = Load<libToolStoreInfo>(tables, "toolStore");
        libLevelInfo = Load<libLevelInfo>(tables, "level");
        libMapInfo = Load<libMapInfo>(tables, "map");
        libFever = Load<libFever>(tables, "fever");
        libHeroInfo = Load<libHeroInfo>(tables, "hero");
        libHeroLevelInfo = Load<libHeroLevelInfo>(tables, "heroLevel");
        libSkillInfo = Load<libSkillInfo>(tables, "skill");
        libSKillEffectInfo = Load<libSkillEffectInfo>(tables, "skillEffect");
        libSignedWeeklyInfo = Load<libSignedWeeklyInfo>(tables, "signedWeekly");
        libItemInfo = Load<libItemInfo>(tables, "item");
        libWeaponInfo = Load<libWeaponInfo>(tables, "weapon");
        libToolInfo = Load<libToolInfo>(tables, "tool");
        libRWStoreInfo = Load<libRWStoreInfo>(tables, "rwStore");
        libWeaponLevelInfo = Load<libWeaponLevelInfo>(tables, "weaponLevel");
        libChapterInfo = Load<libChapterInfo>(tables, "chapter");
        libCardGroup = Load<libCardGroup>(tables, "cardGroup");
        libBoxRewardInfo = Load<libBoxRewardInfo>(tables, "boxReward");
        libProbabilityInfo = Load<libProbabilityInfo>(tables, "probability");
        libActivityInfo = Load<libActivityInfo>(tables, "activity");
        // The count passed is tables.Count, the number of json tables handed in, not how many Load
        // calls found rows: with 25 tables given and one named here absent, it still reports 25.
        if (dgtSingleCfgLoadFinish != null)
        {
            dgtSingleCfgLoadFinish(tables.Count);
        }
    }

    /// <summary>
    /// The new() constraint lets an empty lib be made even when its table is absent, so callers
    /// never meet a null lib.
    /// </summary>
    private T Load<T>(Dictionary<string, MyJson.JsonNode_Array> tables, string name) where T : new()
    {
        T lib = new T();
        MyJson.JsonNode_Array rows;
        // Rows reach the lib only through IConfigLib.Parse after the as-cast, so each type loaded
        // here has to implement that interface.
        if (tables.TryGetValue(name, out rows))
        {
            (lib as IConfigLib).Parse(rows);
        }
        else
        {
            // A missing table does not stop loading: the lib stays as new T() left it, and the
            // warning names the table.
            GameLog.GLogWarning(this, "config table missing: " + name);
        }
        return lib;
    }
}
