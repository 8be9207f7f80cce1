/*
 * Folder prefixes for loading prefabs and textures. Each ends in '/', so appending a file name
 * gives a path; ShopMgr passes PREFAB_SHOP to FastBuyBox.Create.
 */
#region filePaths

public class ResURL
{
    //  预设目录
    public const string PREFAB_COMMON = "Prefab/com/";
    public const string PREFAB_HERO_AVATAR = "Prefab/avatar/";
    public const string PREFAB_HERO_HEAD = "Prefab/head/";
    public const string PREFAB_HERO_WEAPON = "Prefab/weapon/";
    public const string PREFAB_WEAPON_SKILL = "Prefab/skill/";
    public const string PREFAB_ELEMENT = "Prefab/element/";
    /// <summary>
    /// PREFAB_TOOL has the same folder as PREFAB_WEAPON_SKILL, so a name resolves to the same path
    /// through either constant, while TEXTURE_TOOL has its own folder.
    /// </summary>
    public const string PREFAB_TOOL = "Prefab/skill/"; 
    public const string PREFAB_MATERIAL = "Prefab/material/"; 
    public const string PREFAB_SIGNED_WEEKLY = "Prefab/signWeekly/"; 
    public const string PREFAB_SIGNED_MONTHLY = "Prefab/signMonthly/"; 
    public const string PREFAB_ACTIVITY = "Prefab/activity/";
    public const string PREFAB_GIFT = "Prefab/gift/";
    public const string PREFAB_SHOP = "Prefab/shop/";

    //  图集目录
    public const string TEXTURE_COMMON = "Texture/com/";
    public const string TEXTURE_ITEM = "Texture/item/";
    public const string TEXTURE_HERO_HEAD = "Texture/head/";
    public const string TEXTURE_HERO_WEAPON = "Texture/weapon/";
    public const string TEXTURE_WEAPON_SKILL = "Texture/skill/";
    /// <summary>
    /// The folder value "eneFont" does not follow the constant's name, so use the constant rather
    /// than deriving the path.
    /// </summary>
    public const string TEXTURE_ELEMENT_FONT = "Texture/eneFont/";
    public const string TEXTURE_TOOL = "Texture/tool/";
}
#endregion
