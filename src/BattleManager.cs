/*
 * Runs one battle scene. It reads the chosen hero, weapon and bought tools from player data and
 * sorts their configured skill effects into the shared BattleData lists. It then builds the hero,
 * boss, map and background, and drives the per-mode timers, fever climbs, endless speed-ups and
 * the end of the battle. Listeners are registered in Awake and removed in OnDestroy. The hero is
 * built on the first Update that has a camera, the map one frame later, and start skills fire
 * after a one-second countdown. Effect values are colon-separated text parsed here, and the
 * results are stored in BattleData or on hero components.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Start reads hero, obstacles, RunnerProgress and FeverProgress without null checks, so these
/// Inspector fields must be assigned before the scene runs.
/// </summary>
public class BattleManager : MonoBehaviour
{
    private Transform myTransform;

    private PoolRoot poolRoot;
    private MapRoot mapRoot;

    /// <summary>
    /// Set by CreateHero. Update uses it to switch from one-time setup to per-frame work, and
    /// FixedUpdate waits for it before counting the no-input window.
    /// </summary>
    private bool createHero;
    /// <summary>
    /// Guards the single map creation that Update performs on the first frame after the hero is
    /// built.
    /// </summary>
    private bool poolInit;

    /// <summary>
    /// Becomes true when the start-skill countdown ends, so StartSkilList and StartSkilListSelf are
    /// walked only once per battle.
    /// </summary>
    private bool postStartSkill;

    private bool isFocus = true;

    private Camera mainCamera;

    /// <summary>
    /// Seconds added up in FixedUpdate since the hero was built, compared against
    /// StartNoOptionTime.
    /// </summary>
    private float startNoOptionCounter;

    public Transform moveLayer;

    public Hero hero;
    public Boss boss;

    public Transform DeadLine;

    public GameObject RunnerProgress;

    public GameObject rewardMode;

    public GameObject FeverProgress;

    private Transform canvas;

    /// <summary>
    /// Delay in seconds, counted down by Update once the hero exists, before start skills fire and
    /// SHOW_HEROINFO is sent.
    /// </summary>
    private float PostStartSkillCounter = 1f;

    private float clearCounter = 10f;

    /// <summary>
    /// Length of the opening window during which BattleData.StartNoOption stays set; FixedUpdate
    /// clears the flag once startNoOptionCounter reaches it.
    /// </summary>
    private float StartNoOptionTime = 0.6f;

    /// <summary>
    /// Hero setup read from PlayerData in Start; CreateHero builds from data, and ChangeHeroInGame
    /// builds from trydata.
    /// </summary>
    private FightHeroData data;

    private FightHeroData trydata;

    /// <summary>
    /// Copied to BattleData.State in Start; its default is Prepare.
    /// </summary>
    [HideInInspector]
    public BattleState state = BattleState.Prepare;

    public Transform obstacles;

    public Transform flagRecord;

    public Transform speedRoot;

    public ParticleSystem ice;

    public ParticleSystem slow;

    /// <summary>
    /// Spine animation of the cloud made by CreateBg. It is only set in endless mode, and
    /// FeverOutScreenDtec plays it.
    /// </summary>
    [HideInInspector] public SkeletonAnimation animCloud;

    /// <summary>
    /// Messages counted since the last endless speed-up. Starting at -1 means the first threshold
    /// needs one extra message (see EndLessSpeedUp).
    /// </summary>
    private int speedCounter = -1;
    /// <summary>
    /// Index into speedNumList of the threshold in use; EndLessSpeedUp clamps it to the last entry.
    /// </summary>
    private int speedNumCounter;
    private List<int> speedNumList = new List<int>();

    /// <summary>
    /// Revives allowed per battle. It is copied into reviveCounter at the end of Start.
    /// </summary>
    public int reviveLimite = 5;
    /// <summary>
    /// Revives left. GameOverClear decrements it on each death that offers a revive, and ends the
    /// battle when it is already zero.
    /// </summary>
    private int reviveCounter = 5;
    // Use this for initialization
    void Start()
    {
        // Reports the mission start for the current battle mode before any scene setup.
        SDKManager.GetSDKManager().StartMission(PlayerData.GetInstance().m_curBattleModel);
        myTransform = transform;

        mainCamera = Camera.main;

        poolRoot = PoolRoot.GetInstance();

        mapRoot = MapRoot.Instance;
        // MapRoot receives this manager's transform and the obstacle parent before the pools are
        // built; the map itself is only created later, from Update.
        mapRoot.managerGame = this.transform;
        mapRoot.obstacles = obstacles;
        poolRoot.InitGamePools();

        BattleData.GetInstance().SetHero(hero);
        // The hero's starting run speed is taken from the level's configured speed.
        hero.RunSpeed = MapRoot.Instance.LevelSpeed;
        BattleData.GetInstance().SetMoveLayer(moveLayer);

        // Publishes the starting state, Prepare by default, to the shared battle data.
        BattleData.GetInstance().State = state;

        MicData bgm = new MicData("bgGame", true);
        MSGCenter.GetInstance().RunListener("PLAY_BGM", bgm);

        this.data = PlayerData.GetInstance().m_FightHeroData;

        this.trydata = PlayerData.GetInstance().m_FightHeroData;

        BattleData.GetInstance().tryHeroId = trydata.m_heroId;

        int skillid = this.data.m_weaponSkillId;

        // A weapon skill id of -1 means there is no weapon skill, and the icon is hidden.
        // Otherwise the icon name comes from the skill config for that id.
        if (skillid == -1)
        {
            MSGCenter.GetInstance().RunListener("CHANGE_SKILL_ICON", "hide");
        }
        else
        {
            MSGCenter.GetInstance().RunListener("CHANGE_SKILL_ICON", BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillid).m_icon);
        }
        EndlessRecord();

        // The boss warning and the boss appear in boss mode, and in level mode only when the level
        // config marks a boss level. CreateBoss repeats the same test to choose where the boss
        // type comes from.
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_BOSS || (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL && mapRoot.LevelConfig == LevelSpecial.Boss))
        {
            BossWarn();
            CreateBoss();
        }
        // The runner progress bar is kept only in level mode, and the fever bar is shown only in
        // endless mode.
        if (PlayerData.GetInstance().m_curBattleModel != BattleModel.BATTLE_LEVEL)
        {
            RunnerProgress.SetActive(false);
        }

        

        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
        {
            FeverProgress.SetActive(true);
        }
        else
        {
            FeverProgress.SetActive(false);
        }

        // Refills the revive budget for this battle from the Inspector limit.
        reviveCounter = reviveLimite;
    }

    void Awake()
    {
        // The speed thresholds are filled before any ENDLESS_SPEEDUP message can arrive.
        InitSpeedList();
        // Each message registered here has a matching Remove in OnDestroy; keep the two lists in
        // step when adding or dropping a message.
        MSGCenter.GetInstance().Register("GameOverBack", GameOverClear);
        MSGCenter.GetInstance().Register("HeroDiePos", MoveDeadLine);
        MSGCenter.GetInstance().Register("ResumeGame", ResumGame);
        MSGCenter.GetInstance().Register("PAUSE_GAME", PauseGame);
        MSGCenter.GetInstance().Register("TRIG_DIE_SKILL", TrigDieSkill);
        MSGCenter.GetInstance().Register("TRIG_HURT_SKILL", TrigHurtSkill);
        MSGCenter.GetInstance().Register("SHOW_BOSS", ShowBoss);
        MSGCenter.GetInstance().Register("SHOW_WINEFF", ShowWinEff);
        MSGCenter.GetInstance().Register("POST_SKILL", PostSKillMsg);
        MSGCenter.GetInstance().Register("FORCE_INIT_FOG", ForceInitFogDef);
        MSGCenter.GetInstance().Register("CREATE_MAP", CreateMap);
        MSGCenter.GetInstance().Register("FEVER_CASE", FeverCase);
        MSGCenter.GetInstance().Register("CHANGE_HERO",ChangeHeroGraphic);
        MSGCenter.GetInstance().Register("SHOW_TOOLBAR", ShowToolBar);
        MSGCenter.GetInstance().Register("CHANGE_WEAPON", ChangeWeaponMsg);
        MSGCenter.GetInstance().Register("SPEED_STATE_CHANGE", ChangeSpeedEff);
        MSGCenter.GetInstance().Register("ENDLESS_SPEEDUP", EndLessSpeedUp);

        // Asks Unity to release assets that nothing loaded still references.
        Resources.UnloadUnusedAssets();
    }

    void OnDestroy()
    {
        MSGCenter.GetInstance().Remove("GameOverBack", GameOverClear);
        MSGCenter.GetInstance().Remove("HeroDiePos", MoveDeadLine);
        MSGCenter.GetInstance().Remove("ResumeGame", ResumGame);
        MSGCenter.GetInstance().Remove("TRIG_DIE_SKILL", TrigDieSkill);
        MSGCenter.GetInstance().Remove("TRIG_HURT_SKILL", TrigHurtSkill);
        MSGCenter.GetInstance().Remove("SHOW_BOSS", ShowBoss);
        MSGCenter.GetInstance().Remove("SHOW_WINEFF", ShowWinEff);
        MSGCenter.GetInstance().Remove("POST_SKILL", PostSKillMsg);
        MSGCenter.GetInstance().Remove("FORCE_INIT_FOG", ForceInitFogDef);
        MSGCenter.GetInstance().Remove("CREATE_MAP", CreateMap);
        MSGCenter.GetInstance().Remove("PAUSE_GAME", PauseGame);
        MSGCenter.GetInstance().Remove("FEVER_CASE", FeverCase);
        MSGCenter.GetInstance().Remove("CHANGE_HERO",ChangeHeroGraphic);
        MSGCenter.GetInstance().Remove("SHOW_TOOLBAR", ShowToolBar);
        MSGCenter.GetInstance().Remove("CHANGE_WEAPON", ChangeWeaponMsg);
        MSGCenter.GetInstance().Remove("SPEED_STATE_CHANGE", ChangeSpeedEff);
        MSGCenter.GetInstance().Remove("ENDLESS_SPEEDUP", EndLessSpeedUp);
    }

    /// <summary>
    /// Fills the endless speed-up thresholds 11, 16 and 21 (see EndLessSpeedUp for the exact
    /// message counts). Clearing first keeps the list at exactly three entries.
    /// </summary>
    private void InitSpeedList()
    {
        speedNumList.Clear();
        speedNumList.Add(11);
        speedNumList.Add(16);
        speedNumList.Add(21);
    }
    /// <summary>
    /// Builds the hero once, on the first Update that has a camera. Weapon effects fill
    /// ClickSkillList and the start and die lists. Role and tool skills of the hero setup and the
    /// player's bought tools are sorted next. The hero is then made at a fixed start position, and
    /// the collected buff effects are applied to it.
    /// </summary>
    private void CreateHero()
    {
        BattleData.GetInstance().InitMaxHeart = false;
        SingleHeroInfo heroInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(data.m_heroId);
        int skillid = this.data.m_weaponSkillId;
        List<int> skillList = new List<int>();
        skillList.AddRange(data.m_roleSkillIdList);
        skillList.AddRange(data.m_toolSkillIdList);


        // HasSkill follows the same -1 test that Start uses for the skill icon.
        if (skillid != -1)
        {
            BattleData.GetInstance().HasSkill = true;
            EnumrateWeaponSkills(skillid);
        }
        else
        {
            BattleData.GetInstance().HasSkill = false;
        }


        EnumrateBuffSkils(skillList);

        // Bought tools are sorted by a different rule: their Start effects go to StartSkilList,
        // and Hurt effects are not split out but land in BuffSkilList.
        EnumrateBuySkills();

        this.hero.transform.position = new Vector3(3.14f, 0f, -1f);


        this.hero.CreateMainHero(heroInfo);


        createHero = true;


        BattleData.GetInstance().SetHero(this.hero);

        BattleData.GetInstance().boss = boss;

        // Weapon score ratio and crit are assigned, replacing any earlier value, unlike the coin
        // and score ratios that InitExtraGold and InitExtraScore add to.
        BattleData.GetInstance().weaponScoreRatio = data.m_weaponScoreBuf;

        BattleData.GetInstance().weaponCri = data.m_weaponCri;

        // Shows the dead line at the Y held in BattleData.preDiePosY.
        MoveDeadLine(BattleData.GetInstance().preDiePosY);

        // Buffs are applied after CreateMainHero; InitJumpLevel and InitDefendElementList act on
        // components reached through hero.GetHero(), and InitNoHazy uses the hero's setters.
        AttchBuffToHeroCreate();
    }

    /// <summary>
    /// Swaps in the trial hero mid-battle. It resets state through BattleData.ChangeHeroState,
    /// re-sorts only the role and tool skills of trydata, rebuilds the hero and reapplies buffs
    /// through AttchBuffToHeroChange. Bought tools and the weapon are not processed again, and the
    /// hero is not moved.
    /// </summary>
    public void ChangeHeroInGame()
    {
        BattleData.GetInstance().InitMaxHeart = false;
        BattleData.GetInstance().ChangeHeroState();
        FightHeroData data = this.trydata;
        SingleHeroInfo heroInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(data.m_heroId);
        List<int> skillList = new List<int>();
        skillList.AddRange(data.m_roleSkillIdList);
        skillList.AddRange(data.m_toolSkillIdList);

        EnumrateBuffSkils(skillList);

        this.hero.CreateMainHero(heroInfo);


        createHero = true;

        AttchBuffToHeroChange();

        // After the new hero is in place, the speed effect is switched off and removal of all
        // buffs is requested.
        MSGCenter.GetInstance().RunListener("CtrlSpeedEff", false);

        MSGCenter.GetInstance().RunListener("REMOVE_BUFF", "all");
    }

    /// <summary>
    /// Swaps in the trial weapon from PlayerData.m_tryWeaponData. EnumrateWeaponSkills clears and
    /// refills ClickSkillList, while the weapon's Start and Die effects are appended to the
    /// existing lists. Score ratio and crit are replaced, and the icon switches to the new skill's
    /// icon.
    /// </summary>
    public void ChangeWeaponInGame()
    {
        BattleData.GetInstance().HasSkill = true;
        BattleData.GetInstance().ChangeWeaponState();
        var data = PlayerData.GetInstance().m_tryWeaponData;
        int skillId = data.m_weaponSkillId;

        EnumrateWeaponSkills(skillId);


        BattleData.GetInstance().weaponScoreRatio = PlayerData.GetInstance().m_tryWeaponData.m_weaponScoreBuf;

        BattleData.GetInstance().weaponCri = PlayerData.GetInstance().m_tryWeaponData.m_weaponCri;

        MSGCenter.GetInstance().RunListener("CHANGE_SKILL_ICON", BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillId).m_icon);

    }

    /// <summary>
    /// Handles CHANGE_HERO. The payload must be a boxed bool: true applies the trial hero now, and
    /// false only opens the trial-hero panel.
    /// </summary>
    public void ChangeHeroGraphic(object dat)
    {
        bool b = (bool) dat;
        if (b)
        {
            ChangeHeroInGame();
        }
        else
        {
            ShowChangeHeroPanel();
        }
    }

    /// <summary>
    /// Handles CHANGE_WEAPON with the same boxed-bool rule as ChangeHeroGraphic: true applies the
    /// trial weapon, and false opens its panel.
    /// </summary>
    public void ChangeWeaponMsg(object dat)
    {
        bool b = (bool) dat;
        if (b)
        {
            ChangeWeaponInGame();
        }
        else
        {
            ShowChangeWeaponPanel();
        }
    }
    /// <summary>
    /// Loads the trial-weapon panel under the current scene root and freezes time through
    /// GameState. Time is not frozen while the guide is at step 43.
    /// </summary>
    public void ShowChangeWeaponPanel()
    {
        var o = Resources.Load("Prefab/battle/tryweapon");
        GameObject go = Instantiate(o) as GameObject;
        go.transform.SetParent(SceneMgr.GetInstance().m_goCurScene.transform);
        go.transform.localScale = Vector3.one;

        if (GuideManager.GetInstance().GetCurStep() != 43)
        {
            GameState.GetInstance().ApplyTimeScale(0);
        }
    }

    /// <summary>
    /// Works like ShowChangeWeaponPanel for the trial-hero prefab; time is not frozen while the
    /// guide is at step 33.
    /// </summary>
    public void ShowChangeHeroPanel()
    {
        var o = Resources.Load("Prefab/battle/tryhero");
        GameObject go = Instantiate(o) as GameObject;
        go.transform.SetParent(SceneMgr.GetInstance().m_goCurScene.transform);
        go.transform.localScale = Vector3.one;

        if (GuideManager.GetInstance().GetCurStep() != 33)
        {
            GameState.GetInstance().ApplyTimeScale(0);
        }
    }

    /// <summary>
    /// Sorts the effects of each skill id by event type. Start effects go through
    /// EnumrateStartSkillsSelf and Die effects go to DieSkillList. Hurt effects are resolved to the
    /// effect they name and kept in HurtSkillList. All other effects go to BuffSkilList, to be
    /// applied by the AttchBuffTo methods. Nothing is cleared here, so every call appends to the
    /// BattleData lists.
    /// </summary>
    public void EnumrateBuffSkils(List<int> list)
    {
        foreach (int skillid in list)
        {
            List<int> skilllist = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillid).m_effects;
            foreach (int skillbuffid in skilllist)
            {
                SingleSkillEffectInfo skillbuff =
                    BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(skillbuffid);

                if (skillbuff.m_eventType == ActionEventType.Start)
                {
                    EnumrateStartSkillsSelf(skillbuff);
                }
                else if (skillbuff.m_eventType == ActionEventType.Die)
                {
                    EnumrateDieSkills(skillbuff);
                }
                else if (skillbuff.m_eventType == ActionEventType.Hurt)
                {
                    EnumrateHurtSkills(skillbuff);
                }
                else
                {
                    BattleData.GetInstance().BuffSkilList.Add(skillbuff);
                }
            }
        }
    }


    /// <summary>
    /// Sorts the effects of every tool id in PlayerData.m_toolIdList, using each tool's skill list.
    /// Start effects go to StartSkilList, Die effects to DieSkillList, and everything else, Hurt
    /// included, to BuffSkilList.
    /// </summary>
    public void EnumrateBuySkills()
    {
        List<int> list = PlayerData.GetInstance().m_toolIdList;
        foreach (int id in list)
        {

            List<int> skilllist = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolInfo.GetInfoByID(id).m_skillIdList;
            foreach (int skillbuffid in skilllist)
            {
                SingleSkillEffectInfo skillbuff =
                    BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(skillbuffid);

                if (skillbuff.m_eventType == ActionEventType.Start)
                {
                    EnumrateStartSkills(skillbuff);
                }
                else if (skillbuff.m_eventType == ActionEventType.Die)
                {
                    EnumrateDieSkills(skillbuff);
                }
                else
                {
                    BattleData.GetInstance().BuffSkilList.Add(skillbuff);
                }
            }
        }
    }

    /// <summary>
    /// Applies each effect in BattleData.BuffSkilList by type; types not listed are skipped.
    /// Silver2Gold and Magnet are appended to StartSkilList, where the start-skill pass in Update
    /// triggers them once its countdown ends.
    /// </summary>
    public void AttchBuffToHeroCreate()
    {
        foreach (SingleSkillEffectInfo skillbuff in BattleData.GetInstance().BuffSkilList)
        {
            switch (skillbuff.m_type)
            {
                case SkillEffectType.CreaseBuff:
                    InitIncreaseBuffList(skillbuff.m_value);
                    break;
                case SkillEffectType.DefElement:
                    InitDefendElementList(skillbuff.m_value);
                    break;
                case SkillEffectType.ExtraGold:
                    InitExtraGold(skillbuff.m_value);
                    break;
                case SkillEffectType.GetEnergyByTime:
                    InitEnergyTime(skillbuff.m_value);
                    break;
                case SkillEffectType.JumpLevel:
                    InitJumpLevel(skillbuff.m_value);
                    break;
                case SkillEffectType.ExtraScore:
                    InitExtraScore(skillbuff.m_value);
                    break;
                case SkillEffectType.OverEnergy:
                    InitExtraEnergy(skillbuff.m_value);
                    break;
                case SkillEffectType.DefendExtraSpeed:
                    InitExtraSpeed(skillbuff.m_value);
                    break;
                case SkillEffectType.NoHazy:
                    InitNoHazy(skillbuff.m_value);
                    break;
                case SkillEffectType.Silver2Gold:
                    EnumrateStartSkills(skillbuff);
                    break;
                case SkillEffectType.Magnet:
                    EnumrateStartSkills(skillbuff);
                    break;
            }
        }
    }

    /// <summary>
    /// Uses the same dispatch as AttchBuffToHeroCreate but leaves out ExtraGold and ExtraScore, so
    /// a hero change does not add to heroCoinRatio or heroScoreRatio again. Silver2Gold and Magnet
    /// are still appended to StartSkilList. Update walks that list only once, so entries added
    /// after its countdown has ended are not triggered by it.
    /// </summary>
    public void AttchBuffToHeroChange()
    {
        foreach (SingleSkillEffectInfo skillbuff in BattleData.GetInstance().BuffSkilList)
        {
            switch (skillbuff.m_type)
            {
                case SkillEffectType.CreaseBuff:
                    InitIncreaseBuffList(skillbuff.m_value);
                    break;
                case SkillEffectType.DefElement:
                    InitDefendElementList(skillbuff.m_value);
                    break;
                case SkillEffectType.GetEnergyByTime:
                    InitEnergyTime(skillbuff.m_value);
                    break;
                case SkillEffectType.JumpLevel:
                    InitJumpLevel(skillbuff.m_value);
                    break;
                case SkillEffectType.OverEnergy:
                    InitExtraEnergy(skillbuff.m_value);
                    break;
                case SkillEffectType.DefendExtraSpeed:
                    InitExtraSpeed(skillbuff.m_value);
                    break;
                case SkillEffectType.NoHazy:
                    InitNoHazy(skillbuff.m_value);
                    break;
                case SkillEffectType.Silver2Gold:
                    EnumrateStartSkills(skillbuff);
                    break;
                case SkillEffectType.Magnet:
                    EnumrateStartSkills(skillbuff);
                    break;
            }
        }
    }

    /// <summary>
    /// Records the weapon skill's name and sorts its effects. Start effects go through
    /// EnumrateStartSkills, Die effects to DieSkillList, and the rest to ClickSkillList.
    /// ClickSkillList is cleared first, so it holds only the current weapon's effects, while the
    /// other lists keep growing.
    /// </summary>
    public void EnumrateWeaponSkills(int skillId)
    {

        BattleData.GetInstance().skillName = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillId).m_name;

        List<int> skilllist = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillId).m_effects;
        BattleData.GetInstance().ClickSkillList.Clear();
        foreach (int skillbuffid in skilllist)
        {

            SingleSkillEffectInfo skillbuff =
                BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(skillbuffid);

            if (skillbuff.m_eventType == ActionEventType.Start)
            {
                EnumrateStartSkills(skillbuff);
            }
            else if (skillbuff.m_eventType == ActionEventType.Die)
            {
                EnumrateDieSkills(skillbuff);
            }
            else
            {
                BattleData.GetInstance().ClickSkillList.Add(skillbuff);
            }
        }
    }

    /// <summary>
    /// A NoHazy start effect becomes flags at once instead of being queued. The text between the
    /// first colon and the next one is parsed as an int n; IsFogDefend is set, and IsStealDefend is
    /// also set when n is 1. For example, key:1 sets both flags and key:0 sets only the fog flag. A
    /// value with no colon throws IndexOutOfRangeException, and a non-number throws
    /// FormatException. Other effects join StartSkilList.
    /// </summary>
    public void EnumrateStartSkills(SingleSkillEffectInfo skill)
    {
        if (skill.m_type == SkillEffectType.NoHazy)
        {
            string[] valueStr = skill.m_value.Split(':');

            string rightStr = valueStr[1].Trim();

            int noHazyValue = int.Parse(rightStr);
            BattleData.GetInstance().IsFogDefend = true;
            if (noHazyValue == 1)
            {
                BattleData.GetInstance().IsStealDefend = true;
            }
        }
        else
        {
            BattleData.GetInstance().StartSkilList.Add(skill);
        }
    }

    /// <summary>
    /// Works like EnumrateStartSkills but queues non-NoHazy effects in StartSkilListSelf, whose
    /// Rush effects Update treats differently.
    /// </summary>
    public void EnumrateStartSkillsSelf(SingleSkillEffectInfo skill)
    {
        if (skill.m_type == SkillEffectType.NoHazy)
        {
            string[] valueStr = skill.m_value.Split(':');

            string rightStr = valueStr[1].Trim();

            int noHazyValue = int.Parse(rightStr);
            BattleData.GetInstance().IsFogDefend = true;
            if (noHazyValue == 1)
            {
                BattleData.GetInstance().IsStealDefend = true;
            }
        }
        else
        {
            BattleData.GetInstance().StartSkilListSelf.Add(skill);
        }
    }

    /// <summary>
    /// Handles FORCE_INIT_FOG with a SingleSkillEffectInfo payload. A NoHazy effect sets the fog
    /// flags with the same parsing as EnumrateStartSkills, and any other type sets nothing. The
    /// camera's nightInited is cleared on every call, whatever the type.
    /// </summary>
    public void ForceInitFogDef(object data)
    {
        SingleSkillEffectInfo info = (SingleSkillEffectInfo) data;
        if (info.m_type == SkillEffectType.NoHazy)
        {
            string[] valueStr = info.m_value.Split(':');

            string rightStr = valueStr[1].Trim();

            int noHazyValue = int.Parse(rightStr);
            BattleData.GetInstance().IsFogDefend = true;
            if (noHazyValue == 1)
            {
                BattleData.GetInstance().IsStealDefend = true;
            }
        }
        mainCamera.GetComponent<CameraCtrl>().nightInited = false;
    }

    public void EnumrateEndSkills()
    {
    }

    /// <summary>
    /// Die effects are kept whole and fired in order by TrigDieSkill.
    /// </summary>
    public void EnumrateDieSkills(SingleSkillEffectInfo skill)
    {
        BattleData.GetInstance().DieSkillList.Add(skill);
    }

    /// <summary>
    /// A Hurt effect's value names another effect id after the colon. That referenced effect, not
    /// the Hurt effect itself, is stored and later fired by TrigHurtSkill; for example, key:42
    /// stores effect 42.
    /// </summary>
    public void EnumrateHurtSkills(SingleSkillEffectInfo skill)
    {
        string[] valueStr = skill.m_value.Split(':');

        string rightStr = valueStr[1].Trim();

        int rushId = int.Parse(rightStr);
        SingleSkillEffectInfo rushSkill =
            BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(rushId);

        BattleData.GetInstance().HurtSkillList.Add(rushSkill);
    }



    /// <summary>
    /// Parses the int after the colon and passes it to the hero's HeroMove.
    /// </summary>
    private void InitJumpLevel(string value)
    {
        string[] valueStr = value.Split(':');
        string rightStr = valueStr[1].Trim();

        int jumpLevel = int.Parse(rightStr);

        hero.GetHero().GetComponent<HeroMove>().InitJumpLevel(jumpLevel);

    }
    /// <summary>
    /// Expects two comma-separated parts, each written as key:value. The first value is a
    /// |-separated list of effect ids, whose types are appended to IncreaseList; the second is
    /// parsed as a float into IncreaseTime. For example, a:3|5,b:2.5 adds the types of effects 3
    /// and 5 and sets IncreaseTime to 2.5. The list is only appended to, while the time is
    /// overwritten by the last such buff.
    /// </summary>
    private void InitIncreaseBuffList(string value)
    {
        string[] valueStr = value.Split(',');
        string leftStr = valueStr[0].Trim();

        string rightStr = valueStr[1].Trim();
        string[] leftParts = leftStr.Split(':');

        string idsStr = leftParts[1].Trim();
        string[] ids = idsStr.Split('|');

        foreach (string typeId in ids)
        {
            SkillEffectType type =
                BaseAllSceneSingleton<ConfigMgr>.GetInstance()
                .m_configParse.libSKillEffectInfo.GetInfoByID(int.Parse(typeId.Trim()))
                .m_type;

            BattleData.GetInstance().IncreaseList.Add(type);
        }

        string timeStr = rightStr.Split(':')[1].Trim();
        BattleData.GetInstance().IncreaseTime = float.Parse(timeStr);

    }

    /// <summary>
    /// Replaces the hero's DefendElement list with the |-separated ints after the colon, cast to
    /// Attr; k:1|3 gives Attr 1 and Attr 3. The list is cleared on each call, so when several
    /// DefElement buffs are present only the last one's elements remain.
    /// </summary>
    private void InitDefendElementList(string value)
    {
        HeroLife life = hero.GetHero().GetComponent<HeroLife>();
        life.DefendElement.Clear();

        string rightStr = value.Split(':')[1].Trim();
        string[] elementIds = rightStr.Split('|');
        foreach (string typeId in elementIds)
        {
            int type = int.Parse(typeId.Trim());
            Attr targetType = (Attr)type;
            life.DefendElement.Add(targetType);
        }

    }

    /// <summary>
    /// The raw value is passed to the hero without parsing.
    /// </summary>
    private void InitEnergyTime(string value)
    {
        hero.SetEnergyByTime(value);
    }

    /// <summary>
    /// Adds to heroCoinRatio, so several ExtraGold buffs stack: 0.1 and 0.2 raise it by 0.3 in
    /// total.
    /// </summary>
    private void InitExtraGold(string value)
    {
        string rightStr = value.Split(':')[1].Trim();

        BattleData.GetInstance().heroCoinRatio += float.Parse(rightStr);

    }

    /// <summary>
    /// Adds to heroScoreRatio and stacks in the same way as InitExtraGold.
    /// </summary>
    private void InitExtraScore(string value)
    {
        string rightStr = value.Split(':')[1].Trim();
        BattleData.GetInstance().heroScoreRatio += float.Parse(rightStr);

    }
    /// <summary>
    /// Assigns rather than adds: a value of 0.5 makes energyRatio 1.5, and a later OverEnergy buff
    /// replaces an earlier one.
    /// </summary>
    private void InitExtraEnergy(string value)
    {
        string rightStr = value.Split(':')[1].Trim();
        BattleData.GetInstance().energyRatio = 1f + float.Parse(rightStr);
    }

    /// <summary>
    /// Each |-separated token after the colon sets one flag. The token ice, in any letter case,
    /// sets IsSpeedDefend, and any other token sets IsSlowDefend, so k:Ice|slow sets both. The
    /// flags are only set here, never cleared.
    /// </summary>
    private void InitExtraSpeed(string value)
    {
        string rightStr = value.Split(':')[1].Trim();
        string[] speedTypes = rightStr.Split('|');
        foreach (string typeId in speedTypes)
        {
            if (typeId.Trim().ToLower() == "ice")
            {
                BattleData.GetInstance().IsSpeedDefend = true;
            }
            else
            {
                BattleData.GetInstance().IsSlowDefend = true;
            }
        }
    }

    /// <summary>
    /// Uses the same key:n rule as EnumrateStartSkills, but sets the flags on the hero through its
    /// setters instead of in BattleData.
    /// </summary>
    private void InitNoHazy(string value)
    {
        string rightStr = value.Split(':')[1].Trim();
        int noHazyValue = int.Parse(rightStr);
        hero.SetFogDefend(true);
        if (noHazyValue == 1)
        {
            hero.SetStealDefend(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Without a main camera nothing else runs this frame, and the lookup is retried on the
        // next frame.
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
            return;
        }
        // On the first frame with a camera, the hero, the mode's UI bar and the background are
        // built. This happens once, because CreateHero sets createHero.
        if (!createHero)
        {
            CreateHero();
            SpecialModeCase();
            CreateBg();
        }
        else
        {
            // The start-skill countdown runs from the frame after the hero is built. When
            // PostStartSkillCounter, starting at 1 second, reaches zero, both start lists are
            // fired exactly once.
            if (!postStartSkill)
            {

                PostStartSkillCounter -= Time.deltaTime;
                if (PostStartSkillCounter <= 0f)
                {
                    MSGCenter.GetInstance().RunListener("SHOW_HEROINFO", null);
                    PostStartSkillCounter = 0.3f;
                    postStartSkill = true;

                    foreach (SingleSkillEffectInfo skill in BattleData.GetInstance().StartSkilList)
                    {
                        // Rush effects from the weapon and bought tools are not fired here. Their
                        // value is stored in RushString, and the rush button is shown instead.
                        if (skill.m_type != SkillEffectType.Rush)
                        {
                            hero.GetHero().GetComponent<HeroMove>().TrigSkill(skill);
                        }
                        else
                        {
                            BattleData.GetInstance().RushString = skill.m_value;
                            MSGCenter.GetInstance().RunListener("ShowRushButton", 1);
                        }
                    }
                    foreach (SingleSkillEffectInfo skill in BattleData.GetInstance().StartSkilListSelf)
                    {
                        if (skill.m_type != SkillEffectType.Rush)
                        {
                            hero.GetHero().GetComponent<HeroMove>().TrigSkill(skill);
                        }
                        else
                        {
                            // A Rush effect from the hero's own skills fires only when the guide
                            // is over or its step is 81 to 998. Because && binds tighter than ||,
                            // this reads GuideOver || (step > 80 && step < 999); otherwise the
                            // effect is dropped.
                            if (GuideManager.GuideOver ||
                                GuideManager.GetInstance().GetCurStep() > 80 &&
                                GuideManager.GetInstance().GetCurStep() < 999)
                            {
                                hero.GetHero().GetComponent<HeroMove>().TrigSkill(skill);
                            }
                        }
                    }
                }
            }
            // The map is built on the first frame after the hero, and that frame skips
            // SpecialModeCounter.
            if (!poolInit)
            {
                poolInit = true;
                mapRoot.ResetBaseXY();
                CreateMap(null);
                return;
            }


            // Every later frame runs the per-mode timers.
            SpecialModeCounter();
        }
    }

    /// <summary>
    /// Handles CREATE_MAP and is also called once by Update; the payload is ignored.
    /// </summary>
    public void CreateMap(object data)
    {
        mapRoot.CreateMap();
    }

    void FixedUpdate()
    {
        // Clears StartNoOption once 0.6 seconds of physics steps have passed since the hero was
        // built. Time.deltaTime returns the fixed step here, so with a 0.02 s step the limit is
        // reached after about 30 steps. The counter is never reset, so if StartNoOption is set
        // again later, it is cleared on the next step.
        if (BattleData.GetInstance().StartNoOption && createHero)
        {
            if (startNoOptionCounter >= StartNoOptionTime)
            {
                BattleData.GetInstance().StartNoOption = false;
            }
            else
            {
                startNoOptionCounter += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Handles GameOverBack, whose payload must be a boxed bool: true for a win, false for a death.
    /// A win records missions and activities, tears down the pools and marks the battle Over before
    /// the mode's result is reported.
    /// </summary>
    public void GameOverClear(object data = null)
    {
        bool isWin = (bool) data;
        if (isWin)
        {
            GameOverCase();
            poolRoot.Destory();
            BattleData.GetInstance().State = BattleState.Over;

            // The limit, power, boss and level modes each load their end scene on a win; endless
            // ends only with a death.
            switch (PlayerData.GetInstance().m_curBattleModel)
            {
                case BattleModel.BATTLE_POWER:
                    UIMgr.GetInstance().ShowDoor(canvas, "close", () =>
                    {
                        SceneManager.LoadScene("EndPower");
                    });
                    break;
                case BattleModel.BATTLE_LIMIT:
                    // Limit mode also stores each material id collected in BattleData into the
                    // player's database before leaving.
                    PassData pd = new PassData(ExitBattleReason.WIN, PlayerData.GetInstance().m_curBattleModel);

                    SDKManager.GetSDKManager().EndMission(pd);

                    foreach (int materialId in BattleData.GetInstance().MaterialIDList)
                    {
                        PlayerData.GetInstance().AddMaterialToDB(materialId);
                    }

                    UIMgr.GetInstance().ShowDoor(canvas, "close", () =>
                    {
                        SceneManager.LoadScene("EndLimite");
                    });
                    break;
                // The boss reward state is refreshed here on a win, and in GameOverCaseFail on a
                // loss.
                case BattleModel.BATTLE_BOSS:
                    pd = new PassData(ExitBattleReason.WIN, PlayerData.GetInstance().m_curBattleModel);

                    SDKManager.GetSDKManager().EndMission(pd);

                    PlayerData.GetInstance().RefreshBattleBossRewardState();

                    UIMgr.GetInstance().ShowDoor(canvas, "close", () =>
                    {
                        SceneManager.LoadScene("EndBoss");
                    });

                    break;
                case BattleModel.BATTLE_LEVEL:
                    pd = new PassData(ExitBattleReason.WIN, PlayerData.GetInstance().m_curBattleModel);

                    SDKManager.GetSDKManager().EndMission(pd);

                    // The level id sent to analytics is 910000 plus the clicked point value, so
                    // point 12 gives 910012.
                    SDKManager.GetSDKManager().TDGAAddEventWithAccountInfo("关卡结束及关卡成绩", "关卡ID", (910000 + PlayerData.GetInstance().m_curClickPointName).ToString(),
                        "成绩", BattleData.GetInstance().GetTotalScoreWithRatio());

                    MSGCenter.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.LEVEL, 1));


                    PlayerData.GetInstance().UpdateCurPointId();


                    // Level mode hangs the closing door under the parent of the current scene root
                    // rather than under canvas.
                    UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "close", () =>
                    {
                        SceneManager.LoadScene("Win");
                    });
                    break;
            }



        }
        else
        {
            // On a loss, if reviveCounter is above zero the death only decrements it and asks for
            // the revive UI; at zero the battle ends. With reviveLimite 5, five deaths offer a
            // revive and the sixth ends the battle. Endless mode also reports distance on every
            // death, revived or not. The int cast truncates it, so 152.9 meters is reported as
            // 152.
            if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
            {
                if (reviveCounter <= 0)
                {
                    GameOverCaseFail();
                    ActivityData activityData = new ActivityData(ActivityType.HERO_MODEL_DISTANCE, (int)BattleData.GetInstance().meter, PlayerData.GetInstance().m_curFightingHeroId, BattleModel.BATTLE_ENDLESS);
                    MSGCenter.GetInstance().RunListener("updateActivityDB", activityData);
                    GameOverFailGoTo();
                }
                else
                {
                    reviveCounter--;
                   MSGCenter.GetInstance().RunListener("ShowRevive", null);
                    ActivityData activityData = new ActivityData(ActivityType.HERO_MODEL_DISTANCE, (int)BattleData.GetInstance().meter, PlayerData.GetInstance().m_curFightingHeroId, BattleModel.BATTLE_ENDLESS);
                    MSGCenter.GetInstance().RunListener("updateActivityDB", activityData);
                }


            }
            else
            {
                if (reviveCounter <= 0)
                {
                    GameOverCaseFail();
                    GameOverFailGoTo();
                }
                else
                {
                    reviveCounter--;
                    MSGCenter.GetInstance().RunListener("ShowRevive", null);
                }
            }
        }
    }

    /// <summary>
    /// Win-side bookkeeping shared by all modes. Coins earned count toward the gold mission, and
    /// the mode's own mission gets one count, except in power mode. The hero's round and the
    /// diamonds spent this battle go to activity data, and the spent counter is reset to 0.
    /// </summary>
    private void GameOverCase()
    {
        MissionData data;
        data = new MissionData();
        data.m_type = MissionType.GET_GOLD;
        data.m_num = BattleData.GetInstance().coin;
        MSGCenter.GetInstance().RunListener("updateMissionDB", data);

        switch (PlayerData.GetInstance().m_curBattleModel)
        {

            case BattleModel.BATTLE_LIMIT:
                PlayerData.GetInstance().m_battleLimitCurScore = BattleData.GetInstance().GetTotalScore();
                MSGCenter.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.LIMIT, 1));
                break;
            case BattleModel.BATTLE_POWER:
                break;
            case BattleModel.BATTLE_BOSS:
                MSGCenter.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.BOSS, 1));
                break;
            case BattleModel.BATTLE_ENDLESS:
                MSGCenter.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.ENDLESS, 1));
                break;
        }


        ActivityData activityData = new ActivityData(ActivityType.HERO_MODEL_ROUND, 1,
            PlayerData.GetInstance().m_curFightingHeroId, PlayerData.GetInstance().m_curBattleModel);
        MSGCenter.GetInstance().RunListener("updateActivityDB", activityData);



        activityData = new ActivityData(ActivityType.EXPEND_DIAMOND,
            PlayerData.GetInstance().m_costDiamondInBattle, -1, BattleModel.NULL);

        MSGCenter.GetInstance().RunListener("updateActivityDB", activityData);

        PlayerData.GetInstance().m_costDiamondInBattle = 0;

        // The database is opened only around the tool update. The rush tool used this battle is
        // reduced by one, and its id is reset to 0.
        DataMgr.GetInstance().m_db.OpenDB();

        DataMgr.GetInstance().m_dbToolLib.UpdateToolNum(BattleData.GetInstance().rushToolId, -1);


        DataMgr.GetInstance().m_db.CloseDB();

        BattleData.GetInstance().rushToolId = 0;
    }

    /// <summary>
    /// Loss-side counterpart of GameOverCase with the same steps, plus the boss reward refresh that
    /// the win path does in GameOverClear instead.
    /// </summary>
    private void GameOverCaseFail()
    {
        MissionData data;
        data = new MissionData();
        data.m_type = MissionType.GET_GOLD;
        data.m_num = BattleData.GetInstance().coin;
        MSGCenter.GetInstance().RunListener("updateMissionDB", data);

        switch (PlayerData.GetInstance().m_curBattleModel)
        {

            case BattleModel.BATTLE_LIMIT:
                PlayerData.GetInstance().m_battleLimitCurScore = BattleData.GetInstance().GetTotalScore();
                MSGCenter.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.LIMIT, 1));
                break;
            case BattleModel.BATTLE_POWER:
                break;
            case BattleModel.BATTLE_BOSS:
                PlayerData.GetInstance().RefreshBattleBossRewardState();
                MSGCenter.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.BOSS, 1));
                break;
            case BattleModel.BATTLE_ENDLESS:
                MSGCenter.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.ENDLESS, 1));
                break;
        }

        ActivityData activityData = new ActivityData(ActivityType.HERO_MODEL_ROUND, 1,
            PlayerData.GetInstance().m_curFightingHeroId, PlayerData.GetInstance().m_curBattleModel);
        MSGCenter.GetInstance().RunListener("updateActivityDB", activityData);


        activityData = new ActivityData(ActivityType.EXPEND_DIAMOND,
            PlayerData.GetInstance().m_costDiamondInBattle, -1, BattleModel.NULL);

        MSGCenter.GetInstance().RunListener("updateActivityDB", activityData);

        PlayerData.GetInstance().m_costDiamondInBattle = 0;

        DataMgr.GetInstance().m_db.OpenDB();

        DataMgr.GetInstance().m_dbToolLib.UpdateToolNum(BattleData.GetInstance().rushToolId, -1);


        DataMgr.GetInstance().m_db.CloseDB();

        BattleData.GetInstance().rushToolId = 0;

    }

    /// <summary>
    /// Chooses how a lost battle ends by mode. Boss and endless modes load their own end scenes
    /// through SceneMgr. Every other mode reports a failure event and loads the Lose scene
    /// asynchronously.
    /// </summary>
    private void GameOverFailGoTo()
    {
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_BOSS)
        {
            PassData pd = new PassData(ExitBattleReason.FAILED, PlayerData.GetInstance().m_curBattleModel);

            SDKManager.GetSDKManager().EndMission(pd);

            SceneMgr.GetInstance().LoadScene("EndBoss", true);
        }
        else if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
        {
            PassData pd = new PassData(ExitBattleReason.FAILED, PlayerData.GetInstance().m_curBattleModel);

            SDKManager.GetSDKManager().EndMission(pd);

            SceneMgr.GetInstance().LoadScene("EndEndless", true);
        }
        else
        {
            PassData pd = new PassData(ExitBattleReason.FAILED, PlayerData.GetInstance().m_curBattleModel);

            SDKManager.GetSDKManager().EndMission(pd);

            PlayerData playerData = PlayerData.GetInstance();

            ConfigParse configParse = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse;

            // heroInfo and weaponInfo are only looked up when the player owns the fighting hero.
            // Otherwise the text falls back to fixed "no hero" and "no weapon" strings, so heroInfo
            // is never read as null.
            var selectedHero = DataMgr.GetInstance().m_dbHeroLib.GetInfoByHeroId(
                            playerData.m_curFightingHeroId);

            SingleWeaponInfo weaponInfo = null;
            SingleHeroInfo heroInfo = null;

            if (selectedHero != null)
            {
                weaponInfo = configParse.libWeaponInfo.GetInfoByID(playerData.GetCurWeaponId());
                heroInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(playerData.m_curFightingHeroId);
            }

            // Key and value are built in parallel: four labels and four values, each joined by
            // '-', sent as a single dictionary entry. For point 12 and 152.6 meters, the value
            // starts with 910012 and ends with 153, because the format 0 rounds to a whole number.
            string key = string.Empty;
            string value = string.Empty;
            key += "关卡ID";
            value += (910000 + PlayerData.GetInstance().m_curClickPointName).ToString();
            key += "-";
            value += "-";
            key += "英雄ID";
            value += selectedHero == null ? "没有英雄" : heroInfo.m_name;
            key += "-";
            value += "-";
            key += "武器ID";
            value += weaponInfo == null ? "未装备武器" : weaponInfo.m_name;
            key += "-";
            value += "-";
            key += "米数";
            value += BattleData.GetInstance().meter.ToString("0");

            Dictionary<string, object> map = new Dictionary<string, object>();
            map.Add(key, value);
            TalkingDataGA.OnEvent("战斗失败", map);

            SceneManager.LoadSceneAsync("Lose");
        }
    }
    /// <summary>
    /// Leaves the battle without a result and returns to Main. It reports the diamonds spent, tears
    /// down the pools, lifts the time-scale freeze, may roll the guide back, and reports an exit
    /// with the mode. Power mode adds no entry, so its exit event carries an empty map.
    /// </summary>
    public void GameOver()
    {
        ActivityData activityData = new ActivityData(ActivityType.EXPEND_DIAMOND,
           PlayerData.GetInstance().m_costDiamondInBattle, -1, BattleModel.NULL);

        MSGCenter.GetInstance().RunListener("updateActivityDB", activityData);

        PlayerData.GetInstance().m_costDiamondInBattle = 0;

        poolRoot.Destory();

        GameState.Instance.RemoveTimeScale();

        // While the guide is unfinished and at step 39 or below, the guide step is set back to the
        // value of GetBackToStep before leaving.
        if (!GuideManager.GuideOver && GuideManager.GetInstance().GetCurStep() <= 39)
        {
            GuideManager.GetInstance().SetCurStep(GuideManager.GetInstance().GetBackToStep());
        }

        SceneMgr.GetInstance().LoadScene("Main", true);

        Dictionary<string, object> map = new Dictionary<string, object>();
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_BOSS)
        {
            map.Add("退出位置", "boss模式");
        }
        else if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
        {
            map.Add("退出位置", "无尽模式");
        }
        else if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT)
        {
            map.Add("退出位置", "限时模式");
        }
        else if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL)
        {
            map.Add("退出位置", "关卡模式---第" + PlayerData.GetInstance().m_curClickPointName + "关");
        }

        PassData pd = new PassData(ExitBattleReason.EXIT, PlayerData.GetInstance().m_curBattleModel, map);

        SDKManager.GetSDKManager().EndMission(pd);

        // As at the end of a battle, the rush tool used is reduced by one and its id is reset.
        DataMgr.GetInstance().m_db.OpenDB();

        DataMgr.GetInstance().m_dbToolLib.UpdateToolNum(BattleData.GetInstance().rushToolId, -1);


        DataMgr.GetInstance().m_db.CloseDB();

        BattleData.GetInstance().rushToolId = 0;
    }

    /// <summary>
    /// Handles HeroDiePos. The payload must be a boxed float, the Y at which the dead line is
    /// shown; X and Z are set to 0.
    /// </summary>
    public void MoveDeadLine(object data)
    {
        DeadLine.gameObject.SetActive(true);
        float posY = (float)data;
        DeadLine.position = new Vector3(0f, posY, 0f);
    }

    /// <summary>
    /// Handles PAUSE_GAME. Pausing does nothing while the hero is dead; otherwise the music stops,
    /// the time scale is set to 0 and the pause UI is requested.
    /// </summary>
    public void PauseGame(object data = null)
    {
        if (hero.GetHero().GetComponent<HeroLife>().IsDie)
        {
            return;
        }
        else
        {
            SoundManager.GetInstance().PauseBGM();

            GameState.Instance.ApplyTimeScale(0);

            MSGCenter.GetInstance().RunListener("ShowGamePause", null);
        }
    }

    /// <summary>
    /// Works like PauseGame but also sends an analytics event; OnApplicationPause uses this
    /// version.
    /// </summary>
    public void PauseGameWithoutParam()
    {
        if (hero.GetHero().GetComponent<HeroLife>().IsDie)
        {
            return;
        }
        else
        {
            SDKManager.GetSDKManager().TDGAAddEvent("关卡中暂停");

            SoundManager.GetInstance().PauseBGM();

            GameState.Instance.ApplyTimeScale(0);

            MSGCenter.GetInstance().RunListener("ShowGamePause", null);
        }
    }


    /// <summary>
    /// Handles ResumeGame. Music and time scale are restored first, and if the hero is dead the
    /// same message revives it.
    /// </summary>
    public void ResumGame(object data=null)
    {
        SoundManager.GetInstance().ResumeBGM();
        GameState.Instance.RemoveTimeScale();
        if (hero.GetHero().GetComponent<HeroLife>().IsDie)
        {
           hero.GetHero().GetComponent<HeroLife>().Revive();
        }
    }

    /// <summary>
    /// Handles TRIG_DIE_SKILL. DieRushPause is called before each die effect fires, so it runs once
    /// per effect; with an empty list nothing happens.
    /// </summary>
    public void TrigDieSkill(object data)
    {
        foreach (SingleSkillEffectInfo skill in BattleData.GetInstance().DieSkillList)
        {
            hero.GetHero().GetComponent<HeroAttchEff>().DieRushPause();
            hero.GetHero().GetComponent<HeroMove>().TrigSkill(skill);
        }
    }

    /// <summary>
    /// Fires the resolved effects collected by EnumrateHurtSkills, in the order they were added.
    /// </summary>
    public void TrigHurtSkill(object data)
    {
        foreach (SingleSkillEffectInfo skill in BattleData.GetInstance().HurtSkillList)
        {
            hero.GetHero().GetComponent<HeroMove>().TrigSkill(skill);
        }
    }

    public void ShowBoss(object data)
    {
        boss.StartShow();
    }

    /// <summary>
    /// The boss type comes from the level config in a boss level, and from PlayerData's current
    /// boss id in boss mode; in any other mode nothing is created. The int id is both cast to
    /// BossType and passed to CreateBoss.
    /// </summary>
    public void CreateBoss()
    {

        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL && mapRoot.LevelConfig == LevelSpecial.Boss)
        {
            boss.curBossType = (BossType)mapRoot.LevelBossType;
            boss.CreateBoss(mapRoot.LevelBossType);
            boss.InitStandPos();
        }
        else if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_BOSS)
        {
            boss.curBossType = (BossType)PlayerData.GetInstance().m_battleBosCurBossId;
            boss.CreateBoss(PlayerData.GetInstance().m_battleBosCurBossId);
            boss.InitStandPos();
        }
    }

    /// <summary>
    /// The warning is parented to moveLayer, 2 units above its origin and at Z -9.
    /// </summary>
    public void BossWarn()
    {
        var o = Resources.Load("Prefab/boss/bosswarn");
        GameObject go = Instantiate(o, Vector3.zero, Quaternion.identity) as GameObject;
        go.transform.parent = moveLayer;
        go.transform.localPosition = new Vector3(0f, 2f, -9f);
    }

    /// <summary>
    /// Shows the time bar in limit mode and the SHOW_CHACLABAR bar in power mode; other modes show
    /// neither.
    /// </summary>
    public void SpecialModeCase()
    {
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT)
        {
            ShowTimeBar();
        }
        else if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_POWER)
        {
            ShowChaclaBar();
        }
    }

    private void ShowTimeBar()
    {
        MSGCenter.GetInstance().RunListener("SHOW_TIMEBAR", null);
    }

    private void ShowChaclaBar()
    {
        MSGCenter.GetInstance().RunListener("SHOW_CHACLABAR", null);
    }

    private void ShowWinEff(object data)
    {
        var o = Resources.Load("Prefab/battle/wineff/winnoeff");
        GameObject go = Instantiate(o, Vector3.zero, Quaternion.identity) as GameObject;
        go.transform.parent = moveLayer;
        go.transform.localPosition = new Vector3(0f, 0.95f, -7f);
    }


    /// <summary>
    /// In limit mode, lastTime counts down only while the hero is alive. OVER_PAUSE_CAMERA is sent
    /// once, on the frame lastTime first reaches zero or below, because the outer lastTime &gt; 0
    /// test stops later runs. For example, 0.01 left and a 0.016 s frame give -0.006, and the
    /// message goes out.
    /// </summary>
    private void SpecialModeCounter()
    {
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT)
        {
            if(BattleData.GetInstance().lastTime > 0)
            {
                if (!hero.GetHero().GetComponent<HeroLife>().IsDie)
                {
                    BattleData.GetInstance().lastTime -= Time.deltaTime;
                }

                if (BattleData.GetInstance().lastTime <= 0)
                {
                    MSGCenter.GetInstance().RunListener("OVER_PAUSE_CAMERA", null);
                }
            }

        }
        else if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_POWER)
        {
            // In power mode, chacla drains at loseChacla per second whether or not the hero is
            // alive, with the same single message when it first reaches zero. For example, with
            // loseChacla 2 a 0.5 s frame lowers it by 1.
            if (BattleData.GetInstance().chacla > 0)
            {
                BattleData.GetInstance().chacla -= Time.deltaTime * BattleData.GetInstance().loseChacla;
                if (BattleData.GetInstance().chacla <= 0)
                {
                    MSGCenter.GetInstance().RunListener("OVER_PAUSE_CAMERA", null);
                }
            }
        }
    }

    /// <summary>
    /// Handles POST_SKILL. The payload is a boxed int effect id, looked up in the effect table
    /// rather than the skill table, and fired at once.
    /// </summary>
    public void PostSKillMsg(object data)
    {
        int skillId = (int)data;
        SingleSkillEffectInfo skill = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(skillId);
        hero.GetHero().GetComponent<HeroMove>().TrigSkill(skill);
    }

    /// <summary>
    /// The background prefab is named by BattleData.Bg and placed at Z 9 with no parent. Only
    /// endless mode loads the cloud animation that FeverOutScreenDtec plays, so animCloud stays
    /// unset in other modes.
    /// </summary>
    public void CreateBg()
    {
        var o = Resources.Load("Prefab/battle/bg/" + BattleData.GetInstance().Bg);
        GameObject go = Instantiate(o, Vector3.zero, Quaternion.identity) as GameObject;
        go.transform.localPosition = new Vector3(0f, 0f, 9f);


        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
        {
            var cloudPrefab = Resources.Load("Prefab/battle/cloud");
            GameObject cloud = Instantiate(cloudPrefab) as GameObject;
            animCloud = cloud.GetComponent<SkeletonAnimation>();
        }
    }

    /// <summary>
    /// In endless mode with a recorded best distance, the record flag's Y is the distance times
    /// 0.1, so a best of 1250 puts it at Y 125; X and Z are kept.
    /// </summary>
    public void EndlessRecord()
    {
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
        {
            if (PlayerData.GetInstance().m_bestDisEndless > 0)
            {
                flagRecord.position = new Vector3(flagRecord.position.x, PlayerData.GetInstance().m_bestDisEndless * 0.1f,
                flagRecord.position.z);
            }
        }
    }

    /// <summary>
    /// isFocus is flipped on each focus change instead of being set from the focus state.
    /// </summary>
    void OnApplicationFocus()
    {
        isFocus = !isFocus;
    }
    /// <summary>
    /// When the app goes to the background, the game pauses only if no countdown is running, the
    /// hero is alive, the battle is not over and the game is not already paused. Returning to the
    /// app does not unpause here.
    /// </summary>
    void OnApplicationPause(bool state)
    {
        if (state == true)
        {
            if (BattleData.GetInstance().IsInCoundown == false)
            {
                if (!hero.GetHero().GetComponent<HeroLife>().IsDie)
                {
                    if (!BattleData.GetInstance().GameOver)
                    {
                        if (!GameState.GetInstance().IsPause())
                        {
                            PauseGameWithoutParam();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles FEVER_CASE, whose boxed bool says whether the reward layer shows. It locks the
    /// camera, blocks input through NoOption, records the hero's Y and starts FeverOutScreenDtec to
    /// watch the climb. It then fires the fever skill through this manager's own POST_SKILL
    /// listener.
    /// </summary>
    public void FeverCase(object data)
    {
        bool showReward = (bool)data;
        MSGCenter.GetInstance().RunListener("LOCK_CAMERA", true);
        float y = hero.transform.position.y;
        BattleData.GetInstance().NoOption = true;

        StartCoroutine(FeverOutScreenDtec(y, showReward));


        MSGCenter.GetInstance().RunListener("POST_SKILL", BattleData.GetInstance().feverSkillId);
        MSGCenter.GetInstance().RunListener("LOCK_FEVER", null);
    }


    /// <summary>
    /// Polls the hero's height every 0.1 s in scaled time, so a time scale of 0 holds it in place.
    /// After a rise of 3 units, the reward layer and the cloud effect start; after a rise of 8.67
    /// units, the fever ends.
    /// </summary>
    IEnumerator FeverOutScreenDtec(float y, bool showReward)
    {
        while (hero.transform.position.y - y < 3)
        {
            yield return new WaitForSeconds(0.1f);
        }

        rewardMode.SetActive(showReward);
        animCloud.Reset();
        animCloud.state.SetAnimation(0, "effect", false);

        while (hero.transform.position.y - y < 8.67f)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (mapRoot.FeverOut)
        {
            mapRoot.FeverOut = false;
        }

        // Input is allowed again, then the camera moves up by 9 and the hero by 4.67. A hero that
        // stopped 8.67 above the start therefore ends at least 13.34 above it.
        BattleData.GetInstance().NoOption = false;

        mainCamera.transform.position += new Vector3(0f, 9f, 0f);

        hero.transform.position += new Vector3(0f, 4.67f, 0f);

        MSGCenter.GetInstance().RunListener("LOCK_CAMERA", false);

        rewardMode.SetActive(false);
    }

    /// <summary>
    /// Opens the trial-weapon panel after 5 seconds of scaled time.
    /// </summary>
    IEnumerator ChangeHeroCoroutine()
    {
        yield return new WaitForSeconds(5f);

        ShowChangeWeaponPanel();
    }

    /// <summary>
    /// Handles SHOW_TOOLBAR. The ToolBarData payload's x and y set the world position at Z 0 before
    /// the bar is parented under speedRoot, and its name becomes the shown text.
    /// </summary>
    public void ShowToolBar(object data)
    {
        ToolBarData toolbadata = (ToolBarData)data;
        var o = Resources.Load("Prefab/battle/toolbar");
        GameObject go = Instantiate(o, new Vector3(toolbadata.x, toolbadata.y, 0), Quaternion.identity) as GameObject;
        go.transform.parent = speedRoot;
        go.GetComponent<ToolBar>().SetText(toolbadata.name);
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Handles SPEED_STATE_CHANGE by reading BattleData.ExtraFlag. A value of 0 stops both effects,
    /// -1 shows only slow, and any other value shows only ice, so the two are never left on
    /// together.
    /// </summary>
    public void ChangeSpeedEff(object data)
    {
        if (BattleData.GetInstance().ExtraFlag == 0)
        {
            ice.Stop();
            ice.gameObject.SetActive(false);
            slow.Stop();
            slow.gameObject.SetActive(false);
        }
        else if(BattleData.GetInstance().ExtraFlag == -1)
        {
            ice.Stop();
            ice.gameObject.SetActive(false);

            slow.gameObject.SetActive(true);
            slow.Play(true);
        }
        else
        {
            slow.Stop();
            slow.gameObject.SetActive(false);

            ice.gameObject.SetActive(true);
            ice.Play(true);
        }
    }

    /// <summary>
    /// Handles ENDLESS_SPEEDUP. Each message adds one to speedCounter. When it exceeds the current
    /// threshold, the hero gains 60 run speed, speed lines and a speed-up effect appear, the
    /// counter resets to 0 and the next threshold is used. Starting from -1, the first speed-up
    /// comes on the 13th message and the next after 17 more. After that one comes every 22
    /// messages, because the index stays at the last entry.
    /// </summary>
    public void EndLessSpeedUp(object data)
    {
        speedCounter++;
        if (speedCounter > speedNumList[speedNumCounter])
        {
            StartCoroutine(ChangeSpeedLine());

			var o = Resources.Load("Prefab/battle/speedup");
			GameObject go = Instantiate(o) as GameObject;
			go.transform.SetParent(speedRoot);
			go.transform.localPosition = Vector3.zero;

            hero.GetHero().GetComponent<HeroMove>().AddRunSpeed(60);
            speedCounter = 0;

            speedNumCounter++;
            speedNumCounter = speedNumCounter > speedNumList.Count - 1 ? speedNumList.Count - 1 : speedNumCounter;

        }
    }
    /// <summary>
    /// Speed lines stay on for 2 seconds of scaled time, so a pause lengthens them.
    /// </summary>
    public IEnumerator ChangeSpeedLine()
    {
        MSGCenter.GetInstance().RunListener("ENABLE_SPEEDLINE", true);
        yield return new WaitForSeconds(2f);
        MSGCenter.GetInstance().RunListener("ENABLE_SPEEDLINE", false);
    }
}
