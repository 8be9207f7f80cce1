/*
 * Holds the names of the sound clips used for skills, effects, scenes and UI.
 * SoundManager.GetAudioClip loads each name from Resources under "Audio/" and caches the result by
 * name. The fields are static but not readonly or const, so any code can reassign one at runtime,
 * and later lookups then use the new name.
 */
using UnityEngine;

public class AudioDefine {
	//技能声音
	public static string skill_Warn = "warn";
	public static string skill_Prepare = "skill_attack04";
	public static string skill_Shield = "sheld03";
	public static string skill_ShieldLei = "sheld02";
	public static string skill_Super = "skill_giant";
	public static string skill_ShieldBroke = "sheldDes";
	public static string get_Tool = "getTool";
	public static string skill_Rush = "rush";
	/// <summary>
	/// skill_Blink shares its clip name with skill_Rush, so both load and cache one clip; the same
	/// holds for bamboo_Out and bamboo_Shoot, panel_PopOut and panel_PopIn, and panel_Win and
	/// ui_Star.
	/// </summary>
	public static string skill_Blink = "rush";

	//效果声音
	public static string item_Boom = "battle_boom03";
	public static string get_Coin = "battle_gold";
	public static string bamboo_Out = "block_attack02";
    public static string bamboo_Shoot = "block_attack02";
    public static string kill_Fruit = "battle_fruit";
    public static string kill_Sushi = "battle_sushi";

	//场景声音
	public static string panel_Win = "ui_reward01";
	public static string bgm_Win = "battleWin";
	public static string bgm_Lose = "battleLose";
	public static string panel_Revive = "lose";
	public static string panel_PopOut = "ui_out001";
	public static string panel_PopIn = "ui_out001";
	public static string btn_Normal = "ui_click003";

	//UIeffect
	public static string ui_GetHeart = "ui_getheart";
	public static string ui_GetGold = "ui_getgold";
	public static string ui_bgShop = "bgShop";
	public static string ui_levelUp = "ui_levelUp";
	public static string ui_Star = "ui_reward01";
	public static string ui_Card = "ui_card";
	public static string ui_Dajiang = "ui_dajiang";
	public static string ui_fight001 = "ui_fight001";
	public static string ui_fight002 = "ui_fight002";
}
