/*
 * Prepares and launches a battle from the pre-fight screen. ShowUI unpacks the incoming data
 * according to SceneMgr's m_nextScene, and InitView fills either the rental-weapon block or the
 * endless records before building the tool rows. The start button takes stamina, moves and fades a
 * heart icon, and plays a Spine effect. When that effect completes, PlayerData's battle model is
 * set and the "test" scene loads. The wear-and-start button also spends diamonds on a rental
 * weapon and loads the battle directly. When stamina or diamonds fall short, a fast-buy box opens,
 * and HandleBuySuccessful retries the chosen path once a purchase succeeds.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FightReadyPanel : BasePanel
{
    /// <summary>
    /// Row list of the tool entries; InitView hands it the whole _infoList.
    /// </summary>
    public RBContent m_barContent;
    /// <summary>
    /// Spine effect played after the heart move; its Complete event drives
    /// HandleOnCompleteAniEvent.
    /// </summary>
    public SkeletonAnimation m_spHeart;
    /// <summary>
    /// Heart icon that OnClickBtGameStart shows, moves and fades.
    /// </summary>
    public Transform m_goHeart;
    public StarPos m_starPos;
    /// <summary>
    /// Shown during the start animation; only Awake hides it, so nothing here hides it again after
    /// a start press.
    /// </summary>
    public GameObject m_maskSelf;
    /// <summary>
    /// Endless records block; InitView activates only one of this and m_ctLevel.
    /// </summary>
    public GameObject m_ctEndless;
    public GameObject m_ctLevel;
    /// <summary>
    /// Parent that receives the rental weapon's prefab icon.
    /// </summary>
    public Transform m_ctWeapon;
    public Text m_tfTip;
    public Text m_tfName;
    public Text mtfDes;
    public Text m_tfScore;
    public Text m_tfCirt;
    public Text m_tfName1;
    public Text m_tfName2;
    public Text m_tfValue1;
    public Text m_tfValue2;
    public Text m_tfPrice;
    public Text m_tfBuf;
    public Text m_tfBestScore;
    public Text m_tfRanking;
    public Text m_tfBestDis;
    public Text m_tfPower;

    /// <summary>
    /// Tool entries for the row list. InitView reads element 0's m_type to pick the layout, so the
    /// list must hold at least one entry.
    /// </summary>
    private List<SingleToolStoreInfo> _infoList;
    /// <summary>
    /// Set only when the next scene is SelectLevel. Its m_restrict, when not -1, is used as the
    /// hero id for a temporary fighter.
    /// </summary>
    private PointData _pointData;
    /// <summary>
    /// Rental weapon offer, set only by the non-endless layout. The wear-and-start paths read its
    /// price, cost type, weapon id and level.
    /// </summary>
    private SingleRWStoreInfo _rwInfo;
    /// <summary>
    /// Config of the rental weapon; its m_sStar is stored with the new weapon row when the offer is
    /// bought.
    /// </summary>
    private SingleWeaponInfo _wInfo;
    /// <summary>
    /// Stamina this battle costs, subtracted from PlayerData.m_power once a start succeeds.
    /// </summary>
    private int _costPower;
    /// <summary>
    /// True from the start press until the heart move finishes; OnClickBtBack does nothing while it
    /// is set.
    /// </summary>
    private bool _playingAni;
    /// <summary>
    /// Seconds since the last tip change; Update compares it with _duration, 4 seconds.
    /// </summary>
    private float _tipTimer;
    /// <summary>
    /// True after the start button is pressed, false after the wear-and-start button: it tells
    /// HandleBuySuccessful which of the two the purchase was made for.
    /// </summary>
    private bool _isGoFromStart = true;
    private float _duration = 4;
    /// <summary>
    /// Set on the first "msgCloseGift" and never cleared, so showNextGift is scheduled at most once
    /// per panel.
    /// </summary>
    private bool isshowNextGift;
    /// <summary>
    /// Trial hero id for endless entry, with -1 meaning none.
    /// </summary>
    private int _tryHeroId = -1;

    /// <summary>
    /// Both mode containers start hidden so that InitView can turn on just one of them.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        m_maskSelf.SetActive(false);
        m_ctEndless.SetActive(false);
        m_ctLevel.SetActive(false);
        MSGCenter.GetInstance().Register("msgCloseGift", closeGift);
    }

    void OnDisable()
    {
        MSGCenter.GetInstance().Remove("msgCloseGift", closeGift);
    }

    /// <summary>
    /// Reacts only to the first gift-box close. showNextGift runs one second later through Invoke,
    /// which finds the method by its name, so renaming showNextGift breaks this call.
    /// </summary>
    public void closeGift(object data)
    {
        if (!isshowNextGift)
        {
            Invoke("showNextGift", 1);
            isshowNextGift = true;
        }
    }

    public void showNextGift()
    {
        // Gift config 6 opens unless both its m_buyTime flag and its sign record's m_isSigned are
        // true.
        SingleGiftInfo giftInfo = ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(6);
        DBSingleSign OneSignInfo = DataMgr.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, giftInfo.m_id);
        if ((!giftInfo.m_buyTime) || (!OneSignInfo.m_isSigned))
        {
            MSGCenter.GetInstance().RunListener("openGiftBox", giftInfo);
            GiftBox.whereInto = "选关界面";
            SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面点击限时礼包");
        }
    }

    public override void Update()
    {
        base.Update();

        // The timer resets to 0 rather than subtracting _duration, so any overshoot is dropped.
        // For example, frames of 0.3 s reach 4.2 s, show a tip, and then count again from 0.
        _tipTimer += Time.deltaTime;
        if (_tipTimer >= _duration)
        {
            DisplayTip();
            _tipTimer = 0;
        }
    }

    public override void ShowUI()
    {
        base.ShowUI();

        // The keys read depend on the scene: SelectLevel needs "pointData"; Main needs "list",
        // "power" and "restrict"; any other scene needs "list" and "power". The (int) casts unbox,
        // so those values must be boxed ints, and a missing key throws.
        Dictionary<string, object> sendData = _data as Dictionary<string, object>;

        if (SceneMgr.GetInstance().m_nextScene == "SelectLevel")
        {
            _pointData = sendData["pointData"] as PointData;
            _infoList = _pointData.m_toolStoreList;
            _costPower = _pointData.m_power;
        }
        else if(SceneMgr.GetInstance().m_nextScene == "Main")
        {
            _infoList = sendData["list"] as List<SingleToolStoreInfo>;
            _costPower = (int)sendData["power"];
            // Endless entry may carry a trial hero. It is applied by SetFightHeroData when the
            // start animation finishes, or when stamina bought from the start button starts the
            // battle.
            _tryHeroId = (int)sendData["restrict"];
        }
        else
        {
            _infoList = sendData["list"] as List<SingleToolStoreInfo>;
            _costPower = (int)sendData["power"];
        }

        InitView();
        _dgtBackKey = OnClickBtBack;
    }

    void InitView()
    {
        if (SceneMgr.GetInstance().m_nextScene == "SelectLevel")
        {
            // This analytics event is sent for level entries only, keyed by the level id resolved
            // from the clicked point's name.
            SDKManager.GetSDKManager().TDGAAddEvent("进入关卡及次数", "关卡ID", GameTool.GetLevelIdByName(PlayerData.GetInstance().m_curClickPointName.ToString()));
        }

        DisplayTip();

        // Temp-hero caching and the level-info flag are cleared on every open. StartFightForLevel
        // and SetFightHeroData set m_isCacheTempHero again when a forced or trial hero is used.
        PlayerData.GetInstance().m_isCacheTempHero = false;
        PlayerData.GetInstance().m_openInfoForLevel = false;
        // Any first-entry type other than endless gets the rental-weapon layout; only endless
        // shows the records block.
        if (_infoList[0].m_type!=useRangeType.endless)
        {
            m_ctLevel.SetActive(true);
            // Lookup chain: the rental offer for the level range, then its weapon's level stats,
            // the weapon, its skill and the skill's first effect. A skill with no effects throws
            // here.
            _rwInfo = ConfigMgr.GetInstance().m_configParse.libRWStoreInfo.GetInfoByUseRange(useRangeType.level);

            SingleWeaponLevelInfo weaponLevelInfo = ConfigMgr.GetInstance().m_configParse.libWeaponLevelInfo.GetInfoByIdAndLevel(_rwInfo.m_weaponId, _rwInfo.m_level);
            _wInfo = ConfigMgr.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(_rwInfo.m_weaponId);
            SingleSkillInfo skill = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(_wInfo.m_skillId);
            SingleSkillEffectInfo efffect = ConfigMgr.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(skill.m_effects[0]);

            // Shows the current level over the maximum. For example, rental level 3 of a weapon
            // whose m_eLevel is 10 gives "<name> LV.3/10".
            m_tfName.text = _rwInfo.m_name+" LV."+_rwInfo.m_level+"/"+_wInfo.m_eLevel;
            mtfDes.text = _wInfo.m_des;
            // Values are rounded to two decimals before the percent sign, so 12.3456 becomes
            // "12.35%".
            m_tfScore.text = Math.Round(weaponLevelInfo.m_scrBuff,2)+ "%";
            m_tfCirt.text = Math.Round(weaponLevelInfo.m_criRatio, 2) + "%";
            m_tfPrice.text = _rwInfo.m_price.ToString();
            m_tfPower.text = _costPower.ToString();

            // An empty string means the effect lacks that parameter, and an effect time of "-1" is
            // treated as no duration.
            string num = GameTool.GetSkillEffectValue(efffect, "bulletNum");
            string Tack = GameTool.GetSkillEffectValue(efffect, "bulletAtcTakt");
            string time = efffect.m_time.ToString();
            // The two label slots are filled in priority order (bullet count, interval, duration),
            // skipping absent values. For example, no bullet count, interval "0.5" and time "3"
            // put the interval in slot 1 and the duration in slot 2. A slot left unfilled keeps
            // its earlier text.
            if (num!=string.Empty)//有子弹数
            {
                // The count label names fireballs for fire skills, ice cones for water skills and
                // bullets for any other element.
                switch (skill.m_element)
                {
                    case Attr.FIRE:
                        m_tfName1.text = "火球个数";
                        break;
                    case Attr.WATER:
                        m_tfName1.text = "冰锥个数";
                        break;
                    default:
                        m_tfName1.text = "子弹个数";
                        break;
                }
                 
                m_tfValue1.text = num;
                if (Tack!=string.Empty)
                {
                    m_tfName2.text = "间隔时间";
                    m_tfValue2.text = Tack;
                }
                else
                {
                    if (time!="-1")
                    {
                        m_tfName2.text = "持续时间";
                        m_tfValue2.text = time;
                    }
                }
            }
            else
            {//无子弹数
                if (Tack!=string.Empty)
                {
                    m_tfName1.text = "间隔时间";
                    m_tfValue1.text = Tack;
                    if (time != "-1")
                    {
                        m_tfName2.text = "持续时间";
                        m_tfValue2.text = time;
                    }
                }
                else
                {
                    if (time != "-1")
                    {
                        m_tfName1.text = "持续时间";
                        m_tfValue1.text = time;
                    }
                }
            }
            // The star row is first laid out from m_eStar, with 16 as passed, and then set from
            // m_sStar.
            m_starPos.SetNoStar(_wInfo.m_eStar, 16);
            m_starPos.SetStar(_wInfo.m_sStar);

            // The prefab path is built from the weapon's resource id, and the same id also names
            // the request.
            LoadRequest request = new LoadRequest(_wInfo.m_resId, "Prefab/weapon/" + _wInfo.m_resId, null);
            UIMgr.GetInstance().ShowPreIcon(request, m_ctWeapon);
        }
        else
        {
            m_tfBestScore.text = PlayerData.GetInstance().m_bestScoreEndless.ToString();
            // Best distance is truncated to an int, so 1234.9 shows as "1234".
            m_tfBestDis.text = ((int)PlayerData.GetInstance().m_bestDisEndless).ToString();
            // Concatenating with string.Empty turns the rank into text.
            m_tfRanking.text = PlayerData.GetInstance().GetRankByType(RankType.ENDLESS)+string.Empty;
            m_tfPower.text = _costPower.ToString();
            m_ctEndless.SetActive(true);
        }

        m_barContent.InitView(_infoList);
        // showGift is found by name and runs one second after the view is built.
        Invoke("showGift", 1);
    }



    public void showGift()
    {
        // Gift display has three gates: the SDK's giftClose string must not be "true"; no guide
        // may be running unless GuideManager.couldGuide is false; and only endless entry (next
        // scene Main) opens gift config 7. That gift uses the same buy-and-sign test as
        // showNextGift.
        if (SDKManager.GetSDKManager().giftClose.CompareTo("true") != 0)
        {
            if (!GuideManager.GetInstance().IsGuideActive() || (!GuideManager.couldGuide))
            {
                if (SceneMgr.GetInstance().m_nextScene == "Main")
                {
                    SingleGiftInfo fristGiftInfo = ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(7);
                    DBSingleSign OneFristInfo = DataMgr.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, fristGiftInfo.m_id);
                    if ((!fristGiftInfo.m_buyTime) || (!OneFristInfo.m_isSigned))
                    {
                        MSGCenter.GetInstance().RunListener("openGiftBox", fristGiftInfo);
                        GiftBox.whereInto = "选关界面";
                        SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面点击限时礼包");
                    }

                }
            }
        }
    }

    void DisplayTip()
    {
        // Called once when the panel opens and again every _duration seconds from Update.
        m_tfTip.text = "Tips:" + TipMgr.GetInstance().GetTipByUseRange(TipUseRange.tip_ready);
    }

    public void OnClickBtGameStart()
    {
        _isGoFromStart = true;
        // When stamina is short, this subscribes HandleBuySuccessful and opens the fast-buy box
        // for the best stamina item. Nothing is spent here; the purchase handler finishes the
        // start.
        if (GameTool.IsPowerEnough(_costPower) == false)
        {
            MSGCenter.GetInstance().Register("msgBuySuccessful",HandleBuySuccessful);
            SingleShopInfo shopInfo = ConfigMgr.GetInstance().m_configParse.libShopInfo.getBestPower();
            FastBuyBox.Create("Prefab/shop/", shopInfo, "fastBuyBox");
            return;
        }

        // Stamina is spent now, before the animation, but the battle model is set only when the
        // Spine effect completes.
        PlayerData.GetInstance().m_power -= _costPower;

        _playingAni = true;
        m_goHeart.gameObject.SetActive(true);
        m_maskSelf.SetActive(true);
        Vector3 pos = new Vector3(84.9f, -580.8f, 0);
        // The move lasts 1 s. On completion, back is unlocked, a sound plays, the one-shot
        // "effect" animation starts on track 0 and State_Complete is subscribed to its Complete
        // event.
        Tweener tw = m_goHeart.DOLocalMove(pos, 1).SetEase(Ease.OutQuad);
        tw.OnComplete(() =>
        {
            _playingAni = false;
            MSGCenter.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.get_Tool, true));
            m_spHeart.state.SetAnimation(0, "effect", false);
            m_spHeart.state.Complete += State_Complete;
            tw.Kill();
        });
        // The 2 s fade runs alongside the 1 s move, so the heart is still fading when the effect
        // starts.
        Tweener fadeTween = m_goHeart.GetComponent<Image>().DOFade(0, 2f);
        fadeTween.OnComplete(() =>
        {
            fadeTween.Kill();
        });

    }

    void LogCurHero(BattleModel model)
    {
        // Both lookups use the current fighting hero; the level config is fetched with the hero's
        // m_id.
        SingleHeroInfo heroInfo=ConfigMgr.GetInstance().m_configParse.libHeroInfo.GetInfoByID(PlayerData.GetInstance().m_curFightingHeroId);
        SingleHeroLevelInfo heroLevelInfo= ConfigMgr.GetInstance().m_configParse.libHeroLevelInfo.GetInfoByID(heroInfo.m_id);
        string modelStr=string.Empty;
        // Limit, endless and boss modes each send their own entry event, while level mode only
        // gets a label. Every call ends with the hero-change event carrying the mode label, which
        // stays empty for an unlisted mode.
        switch (model)
        {
            case BattleModel.BATTLE_LEVEL:
                modelStr = "关卡模式";
                break;
            case BattleModel.BATTLE_LIMIT:
                modelStr = "限时模式";
                SDKManager.GetSDKManager().TDGAAddEvent("玩家进入限时模式", "英雄ID", heroInfo.m_name, "等级", heroLevelInfo.m_level);
                break;
            case BattleModel.BATTLE_ENDLESS:
                modelStr = "无尽模式";
                SDKManager.GetSDKManager().TDGAAddEvent("玩家进入无尽模式", "英雄ID", heroInfo.m_name, "等级", heroLevelInfo.m_level);
                break;
            case BattleModel.BATTLE_BOSS:
                modelStr = "BOSS模式";
                SDKManager.GetSDKManager().TDGAAddEvent("玩家进入BOSS模式", "英雄ID", heroInfo.m_name, "等级", heroLevelInfo.m_level);
                break;
            default:
                break;
        }
        SDKManager.GetSDKManager().TDGAAddEvent("更换英雄", "英雄ID", heroInfo.m_name, "模式", modelStr);
    }

    /// <summary>
    /// Handles every Complete event on the heart skeleton's state and forwards it to the scene
    /// dispatch.
    /// </summary>
    void State_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        HandleOnCompleteAniEvent();
    }

    /// <summary>
    /// Chooses the battle by m_nextScene. Each listed scene logs the hero, sets
    /// PlayerData.m_curBattleModel and loads "test"; SelectLevel does so through
    /// StartFightForLevel. Any other scene loads nothing.
    /// </summary>
    void HandleOnCompleteAniEvent()
    {
        if (SceneMgr.GetInstance().m_nextScene == "Main")
        {
            LogCurHero(BattleModel.BATTLE_ENDLESS);
            PlayerData.GetInstance().m_curBattleModel = BattleModel.BATTLE_ENDLESS;
            // The trial hero is written to PlayerData before the scene load starts.
            if (_tryHeroId!=-1)
            {
                SetFightHeroData();
            }
            SceneMgr.GetInstance().LoadScene("test", true);
        }
        else if (SceneMgr.GetInstance().m_nextScene == "SelectLevel")
        {
            LogCurHero(BattleModel.BATTLE_LEVEL);
            PlayerData.GetInstance().m_curBattleModel = BattleModel.BATTLE_LEVEL;
            StartFightForLevel();
        }
        else if (SceneMgr.GetInstance().m_nextScene == "BattleBoss")
        {
            LogCurHero(BattleModel.BATTLE_BOSS);
            // Boss data is prepared before the battle model is set.
            PlayerData.GetInstance().SetTempBossData();
            PlayerData.GetInstance().m_curBattleModel = BattleModel.BATTLE_BOSS;
            SceneMgr.GetInstance().LoadScene("test", true);
        }
        else if (SceneMgr.GetInstance().m_nextScene == "BattleLimit")
        {
            LogCurHero(BattleModel.BATTLE_LIMIT);
            LimitModelInfoPanel.GetInstance().SetFightData();
            PlayerData.GetInstance().m_curBattleModel = BattleModel.BATTLE_LIMIT;
            SceneMgr.GetInstance().LoadScene("test", true);
        }
    }


    /// <summary>
    /// At a point that forces a hero, the temporary fighter is that hero at its config m_elevel,
    /// carrying the weapon worn by the player's current fighting hero. If no worn weapon is found,
    /// weapon id and level are both -1. The scene loads whether or not a hero is forced.
    /// </summary>
    void StartFightForLevel()
    {
        if (_pointData.m_restrict!=-1)
        {
            SingleHeroInfo heroInfo = ConfigMgr.GetInstance().m_configParse.libHeroInfo.GetInfoByID(_pointData.m_restrict);
            DBSingleHero dbHeroInfo = DataMgr.GetInstance().m_dbHeroLib.GetInfoByHeroId(PlayerData.GetInstance().m_curFightingHeroId);
            DBSingleWeapon onewInfo = DataMgr.GetInstance().m_dbWeaponLib.GetInfoByUid(dbHeroInfo.m_wearWeaponId);
            int heroId = heroInfo.m_id;
            int elevel = heroInfo.m_elevel;
            int weaponId = onewInfo == null ? -1 : onewInfo.m_weaponId;
            int wlevel = weaponId == -1 ? -1 : onewInfo.m_level;
            FightHeroData fightHeroData = new FightHeroData(heroId, elevel, weaponId, wlevel);

            PlayerData.GetInstance().m_useTempHero = true;
            PlayerData.GetInstance().m_isCacheTempHero = true;
            PlayerData.GetInstance().m_FightHeroData = fightHeroData;
        }

        SceneMgr.GetInstance().LoadScene("test", true);
    }

    /// <summary>
    /// Builds the fighter the same way as StartFightForLevel, but for _tryHeroId; both callers
    /// invoke it only when _tryHeroId is not -1.
    /// </summary>
    void SetFightHeroData()
    {
        SingleHeroInfo heroInfo = ConfigMgr.GetInstance().m_configParse.libHeroInfo.GetInfoByID(_tryHeroId);
        DBSingleHero dbHeroInfo = DataMgr.GetInstance().m_dbHeroLib.GetInfoByHeroId(PlayerData.GetInstance().m_curFightingHeroId);
        DBSingleWeapon onewInfo = DataMgr.GetInstance().m_dbWeaponLib.GetInfoByUid(dbHeroInfo.m_wearWeaponId);
        int heroId = heroInfo.m_id;
        int elevel = heroInfo.m_elevel;
        int weaponId = onewInfo == null ? -1 : onewInfo.m_weaponId;
        int wlevel = weaponId == -1 ? -1 : onewInfo.m_level;
        FightHeroData fightHeroData = new FightHeroData(heroId, elevel, weaponId, wlevel);

        PlayerData.GetInstance().m_useTempHero = true;
        PlayerData.GetInstance().m_isCacheTempHero = true;
        PlayerData.GetInstance().m_FightHeroData = fightHeroData;
    }

    /// <summary>
    /// Runs on each "msgBuySuccessful" once the start button has subscribed it. The start branch
    /// repeats the animation's scene dispatch directly, without the heart animation or hero
    /// logging; the other branch repeats the wear-and-start purchase.
    /// </summary>
    void HandleBuySuccessful(object obj)
    {
        //是否是开始按钮打开的
        if (_isGoFromStart==true)
        {
            // Stamina is checked again because the purchase may still not cover the cost; if it is
            // still short, nothing happens.
            if (GameTool.IsPowerEnough(_costPower) == true)
            {
                PlayerData.GetInstance().m_power -= _costPower;

                if (SceneMgr.GetInstance().m_nextScene == "Main")
                {
                    PlayerData.GetInstance().m_curBattleModel = BattleModel.BATTLE_ENDLESS;
                    if (_tryHeroId!=-1)
                    {
                        SetFightHeroData();
                    }
                    SceneMgr.GetInstance().LoadScene("test", true);
                }
                else if (SceneMgr.GetInstance().m_nextScene == "SelectLevel")
                {
                    PlayerData.GetInstance().m_curBattleModel = BattleModel.BATTLE_LEVEL;
                    StartFightForLevel();
                }
                else if (SceneMgr.GetInstance().m_nextScene == "BattleBoss")
                {
                    PlayerData.GetInstance().SetTempBossData();
                    PlayerData.GetInstance().m_curBattleModel = BattleModel.BATTLE_BOSS;
                    SceneMgr.GetInstance().LoadScene("test", true);
                }
                else if (SceneMgr.GetInstance().m_nextScene == "BattleLimit")
                {
                    BaseSingleSceneSingleton<LimitModelInfoPanel>.GetInstance().SetFightData();
                    PlayerData.GetInstance().m_curBattleModel = BattleModel.BATTLE_LIMIT;
                    SceneMgr.GetInstance().LoadScene("test", true);
                }
            }
        }
        else//从立即装备开始挑战按钮打开
        {
            if (GameTool.IsPowerEnough(_costPower) == true)
            {
                // Only diamond-priced offers are handled; any other cost type does nothing.
                if (_rwInfo.m_costType == costType.diamond)
                {
                    if (_rwInfo.m_price <= PlayerData.GetInstance().m_diamond)
                    {
                        PlayerData.GetInstance().m_diamond -= _rwInfo.m_price;
                        PlayerData.GetInstance().m_power -= _costPower;
                        // Order matters here. GetLaseInfo is read right after AddSingleInfo to get
                        // the new weapon row's id, which then becomes the hero's worn weapon, all
                        // within one open and close of the database.
                        DataMgr.GetInstance().m_db.OpenDB();
                        DBSingleHero dbHeroInfo = DataMgr.GetInstance().m_dbHeroLib.GetInfoByHeroId(PlayerData.GetInstance().m_curFightingHeroId);

                        DataMgr.GetInstance().m_dbWeaponLib.AddSingleInfo(_rwInfo.m_weaponId, _rwInfo.m_level, _wInfo.m_sStar, 0);
                        int id = DataMgr.GetInstance().m_dbWeaponLib.GetLaseInfo().m_id;
                        dbHeroInfo.m_wearWeaponId = id;

                        DataMgr.GetInstance().m_db.CloseDB();

                        // Reloads the in-memory weapon list so that it includes the new row.
                        PlayerData.GetInstance().RefreshWeaponDataList();

                        // At a forced-hero point, the temporary fighter uses the rented weapon's
                        // id and level instead of a worn weapon.
                        if (SceneMgr.GetInstance().m_nextScene == "SelectLevel" && _pointData.m_restrict != -1)
                        {
                            SingleHeroInfo heroInfo = ConfigMgr.GetInstance().m_configParse.libHeroInfo.GetInfoByID(_pointData.m_restrict);
                            int heroId = heroInfo.m_id;
                            int elevel = heroInfo.m_elevel;
                            int weaponId = _rwInfo.m_weaponId;
                            int wlevel = _rwInfo.m_level;
                            FightHeroData fightHeroData = new FightHeroData(heroId, elevel, weaponId, wlevel);

                            PlayerData.GetInstance().m_useTempHero = true;
                            PlayerData.GetInstance().m_FightHeroData = fightHeroData;
                        }

                        if (SceneMgr.GetInstance().m_nextScene == "BattleBoss")
                        {
                            PlayerData.GetInstance().SetTempBossData();
                            PlayerData.GetInstance().m_curBattleModel = BattleModel.BATTLE_BOSS;
                        }
                        else if (SceneMgr.GetInstance().m_nextScene == "BattleLimit")
                        {
                            BaseSingleSceneSingleton<LimitModelInfoPanel>.GetInstance().SetFightData();
                            PlayerData.GetInstance().m_curBattleModel = BattleModel.BATTLE_LIMIT;
                        }
                        else if (SceneMgr.GetInstance().m_nextScene == "SelectLevel")
                        {
                            PlayerData.GetInstance().m_curBattleModel = BattleModel.BATTLE_LEVEL;
                        }
                        // The scene loads even when none of the three scenes matched, keeping the
                        // previous battle model.
                        SceneMgr.GetInstance().LoadScene("test", true);
                    }
                    else
                    {
                        // Too few diamonds opens the best diamond item, while too little stamina
                        // opens the best stamina item.
                        SingleShopInfo shopInfo = ConfigMgr.GetInstance().m_configParse.libShopInfo.getBestDiamond();
                        FastBuyBox.Create("Prefab/shop/", shopInfo, "fastBuyBox");
                    }
                }
            }
            else
            {
                SingleShopInfo shopInfo = ConfigMgr.GetInstance().m_configParse.libShopInfo.getBestPower();
                FastBuyBox.Create("Prefab/shop/", shopInfo, "fastBuyBox");
            }

        }

    }

    /// <summary>
    /// Checks stamina first, then the offer's diamond price, and spends both only when both
    /// suffice. It then buys and equips the weapon and loads the battle without the heart
    /// animation.
    /// </summary>
    public void OnClickBtWearStart()
    {
        // Switches the purchase callback to the weapon branch until the start button is pressed,
        // even if this press fails.
        _isGoFromStart = false;
        SDKManager.GetSDKManager().TDGAAddEvent("玩家点击“立即装备开始挑战”");
        if (GameTool.IsPowerEnough(_costPower) == false)
        {
            // Unlike the start button, this path subscribes no purchase listener.
            SingleShopInfo shopInfo = ConfigMgr.GetInstance().m_configParse.libShopInfo.getBestPower();           
            FastBuyBox.Create("Prefab/shop/", shopInfo, "fastBuyBox");
            return;
        }

        // Any cost type other than diamonds does nothing.
        if (_rwInfo.m_costType == costType.diamond)
        {
            if (_rwInfo.m_price <= PlayerData.GetInstance().m_diamond)
            {
                PlayerData.GetInstance().m_diamond -= _rwInfo.m_price;
                PlayerData.GetInstance().m_power -= _costPower;
                DataMgr.GetInstance().m_db.OpenDB();
                DBSingleHero dbHeroInfo = DataMgr.GetInstance().m_dbHeroLib.GetInfoByHeroId(PlayerData.GetInstance().m_curFightingHeroId);

                // Uses the same insert-then-read-last-id sequence as HandleBuySuccessful.
                DataMgr.GetInstance().m_dbWeaponLib.AddSingleInfo(_rwInfo.m_weaponId, _rwInfo.m_level, _wInfo.m_sStar, 0);
                int id = DataMgr.GetInstance().m_dbWeaponLib.GetLaseInfo().m_id;
                dbHeroInfo.m_wearWeaponId = id;

                DataMgr.GetInstance().m_db.CloseDB();

                PlayerData.GetInstance().RefreshWeaponDataList();

                if (SceneMgr.GetInstance().m_nextScene == "SelectLevel" && _pointData.m_restrict != -1)
                {
                    SingleHeroInfo heroInfo = ConfigMgr.GetInstance().m_configParse.libHeroInfo.GetInfoByID(_pointData.m_restrict);
                    int heroId = heroInfo.m_id;
                    int elevel = heroInfo.m_elevel;
                    int weaponId = _rwInfo.m_weaponId;
                    int wlevel = _rwInfo.m_level;
                    FightHeroData fightHeroData = new FightHeroData(heroId, elevel, weaponId, wlevel);

                    PlayerData.GetInstance().m_useTempHero = true;
                    PlayerData.GetInstance().m_isCacheTempHero = true;
                    PlayerData.GetInstance().m_FightHeroData = fightHeroData;
                }


                // Each listed scene logs the hero with its mode before the battle model is set.
                if (SceneMgr.GetInstance().m_nextScene == "BattleBoss")
                {
                    LogCurHero(BattleModel.BATTLE_BOSS);

                    PlayerData.GetInstance().SetTempBossData();
                    PlayerData.GetInstance().m_curBattleModel = BattleModel.BATTLE_BOSS;
                }
                else if (SceneMgr.GetInstance().m_nextScene == "BattleLimit")
                {
                    LogCurHero(BattleModel.BATTLE_LIMIT);

                    LimitModelInfoPanel.GetInstance().SetFightData();
                    PlayerData.GetInstance().m_curBattleModel = BattleModel.BATTLE_LIMIT;
                }
                else if (SceneMgr.GetInstance().m_nextScene == "SelectLevel")
                {
                    LogCurHero(BattleModel.BATTLE_LEVEL);

                    PlayerData.GetInstance().m_curBattleModel = BattleModel.BATTLE_LEVEL;
                }
                SceneMgr.GetInstance().LoadScene("test", true);
            }
            else
            {
                SingleShopInfo shopInfo = ConfigMgr.GetInstance().m_configParse.libShopInfo.getBestDiamond();
                FastBuyBox.Create("Prefab/shop/", shopInfo, "fastBuyBox");
                return;
            }
        }
    }

    public void OnClickBtBack()
    {
        // Back is blocked only during the 1 s heart move; once the Spine effect is playing, a back
        // press is accepted.
        if (_playingAni == true)
        {
            return;
        }

        // Leaving drops any temporary hero and saves buffs through UpdateBuffDB.
        PlayerData.GetInstance().m_useTempHero = false;
        PlayerData.GetInstance().UpdateBuffDB();

        if (SceneMgr.GetInstance().m_nextScene == "Main" || SceneMgr.GetInstance().m_nextScene == "SelectLevel")
        {
            // Only Main and SelectLevel restore scrolling; the door close, panel destroy and door
            // reopen are the same for every scene.
            PlayerData.GetInstance().m_canScroll = true;
            UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "close", () =>
            {
                // The panel is destroyed in the close callback, behind the closed door, before the
                // door reopens.
                UIMgr.GetInstance().DestroyPanel("fightReadyPanel");
                UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "open", null, 0.1f);
            });
        }
        else
        {
            UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "close", () =>
            {
                UIMgr.GetInstance().DestroyPanel("fightReadyPanel");
                UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "open", null, 0.1f);
            });
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Removes the buy listener that the start button may have added; the gift listener is
        // removed in OnDisable.
        MSGCenter.GetInstance().Remove("msgBuySuccessful", HandleBuySuccessful);
    }
}
