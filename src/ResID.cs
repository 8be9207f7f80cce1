#region ResID
// ID
public class ResID
{
    //  OBJ
    public const string TEST_OBJ = "testObj";
    /// <summary>
    /// Each value is a const string, so it is copied into calling code at compile time and can
    /// serve as a switch label; change a value only together with whatever matches against it.
    /// </summary>
    public const string TEST_ICON = "testIcon";
    /// <summary>
    /// This id is digits only, but it is still a string and compares by text, so "100001" and
    /// "0100001" are different ids.
    /// </summary>
    public const string ICON_LOCK = "100001";
    public const string MISSION_MARK = "missionMark";
    public const string MISSION_TIP = "aniTaskTip";
    public const string NORMAL_TIP = "aniNormalTip";
    public const string ICON_BOSS = "bossHead01";
    public const string ICON_CHEST = "chest01";
    public const string ICON_FOG = "fog01";
    public const string ICON_TAR_SIGN = "tarSign01";

    /// <summary>
    /// When one of these is used as a LoadRequest id, ResLoader keys its dictionary by it. A second
    /// request with the same id is skipped as already loaded, so two different assets must never
    /// share an id.
    /// </summary>
    public const string ICON_COIN = "public_icon_coin";
    public const string ICON_DIAMOND = "public_icon_diamond";


    public const string PRE_SP_WEAPON_UP = "eff_WeaponUP";

    //  Scene
    public const string MAP_LEVEL_001 = "levelMap001";
    /// <summary>
    /// The four map ids differ only in their three-digit suffix, so any name built from a level
    /// number must keep that zero padding.
    /// </summary>
    public const string MAP_LEVEL_002 = "levelMap002";
    public const string MAP_LEVEL_003 = "levelMap003";
    public const string MAP_LEVEL_004 = "levelMap004";

    //  UI
    public const string UI_SCREEN_MASK = "screenMask";
    public const string UI_PLOT_LEFT_BAR = "plotLeftBar";
    public const string UI_PLOT_RIGHT_BAR = "plotRightBar";

    //  PANEL
    public const string PANEL_ANNOUNCEMENT = "announcementPanel";
    /// <summary>
    /// Panel values follow no rule derivable from the constant name: PANEL_WEAPON_COLLECTION is
    /// "collectionPanel" and PANEL_WEAPON_LUCKY is "luckyPanel". Look a value up here rather than
    /// building it from the name.
    /// </summary>
    public const string PANEL_TIP_UNLOCK_CHAPTER = "tipUnlockChapterPanel";
    public const string PANEL_LEVEL_HERO = "levelHeroPanel";
    public const string PANEL_LEVEL_NORMAL = "levelNormalPanel";
    public const string PANEL_LEVEL_BOSS = "levelBossPanel";
    public const string PANEL_STAR_REWARD_PANEL = "starRewardPanel";
    public const string PANEL_SHOP = "shopPanel";
    public const string PANEL_HERO_GET = "heroGetPanel";
    public const string PANEL_WEAPON_GET  = "weaponGetPanel";
    public const string PANEL_PHONE  = "phonePanel";
    public const string PANEL_HERO_CALL  = "heroCallPanel";
    public const string PANEL_WEAPON_COLLECTION = "collectionPanel";
    public const string PANEL_SIGNED_WEEKLY = "signWeeklyPanel";
    public const string PANEL_SIGNED_MONTHLY = "signMonthlyPanel";
    public const string PANEL_GIFT = "giftPanel";
    public const string PANEL_RANK_LIST = "rankListPanel";
    public const string PANEL_ACTIVITY = "activityPanel"; 
    public const string PANEL_LEVEL_INFO = "levelInfoPanel";
    public const string PANEL_INVITE = "invitePanel";

    /// <summary>
    /// These constants keep the PANEL_ prefix, but their values end in "Box", not "Panel".
    /// </summary>
    public const string PANEL_FAST_BUY_BOX = "fastBuyBox";
    public const string PANEL_DIAMOND_BUY_BOX = "diamondBuyBox";
    public const string PANEL_GIFT_BOX = "giftBox";
    public const string PANEL_MSG_BOX = "msgBox";
    public const string PANEL_REWARD_BOX = "rewardBox";
    public const string PANEL_QUIT_BOX = "quitBox";
    public const string PANEL_HERO_INFO = "heroInfoPanel";
    public const string PANEL_HERO_UPGRADE = "heroUpGradePanel";
    public const string PANEL_BOSS_MODEL_INFO_PANEL = "bossModelInfoPanel";
    public const string PANEL_LIMIT_MODEL_INFO_PANEL = "limitModelInfoPanel";
    public const string PANEL_WEAPON_LUCKY = "luckyPanel";
    public const string PANEL_LUCKY_BOX = "luckyBoxPanel";
    public const string PANEL_POWER_MODEL_INFO_PANEL = "powerModelInfoPanel";
    public const string PANEL_ENDLESS_MODEL_INFO_PANEL = "endlessModelInfoPanel";
    public const string PANEL_FIGHT_READY = "fightReadyPanel";
    public const string PANEL_WEAPON_INTENSIFY = "weaponIntensifyPanel";
    public const string PANEL_MISSION = "missionPanel";
    public const string PANEL_WEAPON_UP = "weaponUpPanel";
    public const string PANEL_WEAPON_SELECT = "weaponSelectPanel";
    public const string PANEL_BAG = "bagPanel";
    public const string PANEL_RULE = "rulePanel";
    public const string PANEL_UNENOUGH_TIP = "unEnoughTipPanel";

}

#endregion
