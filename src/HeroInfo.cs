/*
 * Drives the hero detail screen: it shows a hero's hearts, element, recommendation images, skills,
 * buffs and cost controls, and handles level-up, star-up, unlock, purchase and back actions.
 * RefreshView stores the HeroItem it is given in _curItem and writes the next level cost into
 * m_tfCost. SetTipVisible, OnClickLevelUp and OnClickBtJinHua later parse that text back as the
 * cost, so RefreshView must run before any of them. A successful upgrade takes the coins, then
 * RefreshViewForUp redraws from the item's updated state and the upgrade animation plays. Handlers
 * registered with MSGCenter in Awake refresh the material bar and tip markers, and OnDestroy
 * removes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene controller for one hero at a time. Every handler below reads the HeroItem last passed to
/// RefreshView, through either _curItem or the m_curItem property, which return the same object.
/// </summary>
public class HeroInfo : BaseScene<HeroInfo>
{
    //*************************************************************//
    // public property
    //******************public property begin*********************//
    //-------menu--------

    public SkeletonAnimation m_spUpAni;
    /// <summary>
    /// Heart display for an owned hero. RefreshView passes false as the second argument here and
    /// true for the locked display below.
    /// </summary>
    public LifeHeart m_heroLifeUnlock;
    public LifeHeart m_heroLifeLock;
    /// <summary>
    /// Material bar. Its m_isEnough flag decides whether an upgrade with materials can go ahead.
    /// RefreshDB is called just before the level or star changes, and Reset is called after.
    /// </summary>
    public HeroUpBar m_bar;
    public SkillBar m_skillBar;

    /// <summary>
    /// Hero scroller. InitView is called when the screen starts, and RefreshViewForUp writes the
    /// star count and the "LV.x/y" label into its m_starPos and m_tfLevel.
    /// </summary>
    public HSInHeroInfo m_heroScroll;
    /// <summary>
    /// Recommendation images. The first m_recommend entries are shown and the rest hidden, so the
    /// list must hold at least as many entries as the largest recommend value.
    /// </summary>
    public List<GameObject> m_goImgList;

    /// <summary>
    /// Shows the name of the skill found under the first id in the hero's skill list.
    /// </summary>
    public Text m_tfTalentDes;
    public Text m_tfElementName;
    public Text m_tfElementDes;
    /// <summary>
    /// Slot-one and slot-two skill names, each padded by InsertSpace and followed by " : ".
    /// </summary>
    public Text m_tfSkillName1;
    public Text m_tfSkillName2;
    /// <summary>
    /// Slot-one and slot-two skill descriptions, cleared when the hero has fewer than two
    /// non-talent skills.
    /// </summary>
    public Text m_tfSNDes1;
    public Text m_tfSNDes2;


    /// <summary>
    /// Only one of these two containers is active at a time. Which one depends on whether the hero
    /// database reports the hero as owned.
    /// </summary>
    public GameObject m_ctUnlockInfo;
    public GameObject m_ctLockInfo;

    //--------bg------

    public Transform m_ctBg1;
    public Transform m_ctBg2;
    public Transform m_ctBg3;
    public Transform m_ctBg4;


    //---------button view-------
    public GameObject m_goDesMax;
    /// <summary>
    /// Both tip markers are always set together, visible only when an upgrade is affordable right
    /// now.
    /// </summary>
    public GameObject m_goTip;
    public GameObject m_goTip2;


    /// <summary>
    /// Containers for the next level's coin and score buffs, hidden when there is no next level or
    /// the hero is not owned.
    /// </summary>
    public GameObject m_ctNextCoin;
    public GameObject m_ctNextScore;
    /// <summary>
    /// Each icon list is indexed the same way by SetIconVisable: index 0 is the coin icon and index
    /// 1 the diamond icon.
    /// </summary>
    public List<GameObject> m_iconListForUnlockBuy;
    public List<GameObject> m_iconListForLockBuy;
    public List<GameObject> m_iconListForUnlockDisable;
    /// <summary>
    /// Upgrade controls for an owned hero versus buy controls for an unowned one.
    /// </summary>
    public GameObject m_ctHaveHero;
    public GameObject m_ctUnHaveHero;

    /// <summary>
    /// The unlock-buy and unlock-disable buttons swap depending on whether PlayerData already lists
    /// the hero as unlocked.
    /// </summary>
    public Button m_btUnlockBuy;
    public Button m_btLockBuy;
    public Button m_btUnlockDisable;
    public Button m_btHeroCall;
    /// <summary>
    /// Extra buy button, shown only for hero id 100008 while it is not owned.
    /// </summary>
    public Button m_btAishiBuy;

    public Text m_tfLockCost;
    public Text m_tfUnlockCost;
    public Text m_tfUnlockDisableCost;
    /// <summary>
    /// m_tfCost holds the next level cost as plain digits. It is parsed back with int.Parse by
    /// SetTipVisible and both upgrade handlers, so it must always contain an integer. m_tfCost2
    /// mirrors it.
    /// </summary>
    public Text m_tfCost;
    public Text m_tfCost2;

    /// <summary>
    /// Index 0 holds the normal level-up controls and index 1 the star-up controls. Exactly one is
    /// shown while an owned hero is below its level cap.
    /// </summary>
    public List<GameObject> m_btList;
    /// <summary>
    /// Current coin and score buff percentages, taken from the first and later additional skills of
    /// the current level.
    /// </summary>
    public Text m_tfBuffCoin;
    public Text m_tfBuffScore;
    public Text m_tfNextBuffCoin;
    public Text m_tfNextBuffScore;
    /// <summary>
    /// Both buttons are made interactable again on every refresh.
    /// </summary>
    public Button m_btUp;
    public Button m_btJinhua;
    //*******************public propert end**********************//
    //*************************************************************//

    private HeroItem _curItem;
    /// <summary>
    /// Skill names, unlock-level texts and descriptions kept for OnClickBtInfo, which hands them to
    /// the info panel.
    /// </summary>
    private string _skill1Des;
    private string _skill2Des;
    private string _unlockName1;
    private string _unlockName2;
    private string _unlockDes1;
    private string _unlockDes2;

    /// <summary>
    /// Distance added to x and y of each background layer on every frame. It is not scaled by
    /// Time.deltaTime, so the scroll speed depends on frame rate: at 60 fps, 0.04 per frame is 2.4
    /// units per second.
    /// </summary>
    private float _speed = 0.04f;
    /// <summary>
    /// Heart count taken from the hero's m_hp.
    /// </summary>
    private int _heratNum;
    /// <summary>
    /// One-shot guard for OnClickBtBack, so a second tap while the closing door plays does not
    /// start another scene load.
    /// </summary>
    private bool _canLoadScene = true;

    #region init method

    /// <summary>
    /// Subscribes to material and purchase messages so the bar and tip markers refresh after a
    /// purchase. OnDestroy removes the same two handlers.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        MSGCenter.GetInstance().Register("dbChangeByMaterial", HandleBuyMaterial);
        MSGCenter.GetInstance().Register("msgBuySuccessful", HandleMsgBuySuccessful);

    }

    /// <summary>
    /// Allows scrolling but not mouse scrolling until OnClickForScroll. It builds the initial view
    /// and routes the back key to the same handler as the back button.
    /// </summary>
    public override void Start()
    {
        base.Start();
        PlayerData.GetInstance().m_canScroll = true;
        PlayerData.GetInstance().m_canScrollByMouse = false;
        InitView();

        _dgtBackKey = () =>
        {
            OnClickBtBack();
        };

    }

    public override void Update()
    {
        base.Update();
        MoveToRightAndTop();
    }

    /// <summary>
    /// Moves all four layers up and right each frame. When layer 1 or layer 3 reaches local x 1001,
    /// that layer and layers 2 and 4 jump back to fixed start positions. For example, at 0.04 per
    /// frame, a layer starting at x -1276 needs about 56,925 frames (2277 / 0.04) to wrap.
    /// </summary>
    private void MoveToRightAndTop()
    {
        m_ctBg1.Translate(new Vector3(_speed, _speed, 0));
        m_ctBg2.Translate(new Vector3(_speed, _speed, 0));
        m_ctBg3.Translate(new Vector3(_speed, _speed, 0));
        m_ctBg4.Translate(new Vector3(_speed, _speed, 0));

        // Layer 1 wrapping resets layers 1, 2 and 4, while layer 3 wrapping resets layers 3, 2 and
        // 4. Neither check moves the other trigger layer.
        if (m_ctBg1.localPosition.x >= 1001)
        {
            m_ctBg1.localPosition = new Vector3(-1276, -1353, 0);
            m_ctBg2.localPosition = new Vector3(-146, -1353, 0);
            m_ctBg4.localPosition = new Vector3(-1276, 51, 0);
        }
        if (m_ctBg3.localPosition.x >= 1001)
        {
            m_ctBg3.localPosition = new Vector3(-1276, -1353, 0);
            m_ctBg2.localPosition = new Vector3(-146, -1353, 0);
            m_ctBg4.localPosition = new Vector3(-1276, 51, 0);
        }
    }

    private void MoveToTop()
    {
    }

    private void MoveToLeft()
    {
    }

    #endregion

    #region init view

    /// <summary>
    /// Hides the material bar and the max-level marker first, so they are not seen before a hero is
    /// refreshed. It then picks the owned or locked info panel from the current fighting hero id,
    /// not from any selected item.
    /// </summary>
    private void InitView()
    {
        m_bar.gameObject.SetActive(false);
        m_goDesMax.SetActive(false);

        m_heroScroll.InitView();
        if (DataMgr.GetInstance().m_dbHeroLib.hasOwnHero(PlayerData.GetInstance().m_curFightingHeroId))
        {
            m_ctUnlockInfo.SetActive(true);
            m_ctLockInfo.SetActive(false);
        }
        else
        {
            m_ctLockInfo.SetActive(true);
            m_ctUnlockInfo.SetActive(false);
        }

    }

    /// <summary>
    /// Rebuilds every part of the screen for curItem in this order: the ownership panel and hearts,
    /// the element and recommendation, the buy or upgrade controls, the skills, the buffs, the
    /// materials, the skill bar, then the per-hero overrides at the end. _curItem is assigned
    /// before the cost branch, because SetTipVisible near the end reads it.
    /// </summary>
    public void RefreshView(HeroItem curItem)
    {
        //left
        if (DataMgr.GetInstance().m_dbHeroLib.hasOwnHero(curItem.m_heroInfo.m_id))
        {
            m_ctUnlockInfo.SetActive(true);
            m_ctLockInfo.SetActive(false);
            _heratNum = curItem.m_heroInfo.m_hp;
            m_heroLifeUnlock.SetHeartVisible(_heratNum, false);
        }
        else
        {
            m_ctLockInfo.SetActive(true);
            m_ctUnlockInfo.SetActive(false);
            _heratNum = curItem.m_heroInfo.m_hp;
            m_heroLifeLock.SetHeartVisible(_heratNum, true);
        }
        //==============================================================

        string elementType = string.Empty;
        // Attr values outside these four leave elementType empty, so both element labels show only
        // their fixed text.
        switch (curItem.m_heroInfo.m_element)
        {
            case Attr.FIRE:
                elementType = "火";
                break;
            case Attr.RAY:
                elementType = "雷";
                break;
            case Attr.WATER:
                elementType = "水";
                break;
            case Attr.WIND:
                elementType = "风";
                break;
            default:
                break;
        }
        m_tfElementName.text = elementType + "   元   素 : ";
        m_tfElementDes.text = "抵御所有" + elementType + "元素障碍物的伤害";

        // With recommend 3 and five images, images 0 to 2 are shown and images 3 and 4 hidden.
        int recommendCount = curItem.m_heroInfo.m_recommend;

        int imgNum = 0;
        for (int i = 0; i < recommendCount; i++)
        {
            m_goImgList[i].SetActive(true);
            imgNum++;
        }

        for (int i = imgNum; i < m_goImgList.Count; i++)
        {
            m_goImgList[i].SetActive(false);
        }

        //==============================================================

        _curItem = curItem;
        m_goDesMax.SetActive(false);
        //unlock no hero
        if (_curItem.m_dbHeroInfo == null)
        {
            // A hero with no unlock cost is reached through the call button. For unlock_login, all
            // three controls stay hidden.
            if (_curItem.m_heroInfo.m_unlockCostType == CallCostType.none)
            {
                if (_curItem.m_heroInfo.m_unlockType == HeroUnlockType.unlock_login)
                {
                    m_btHeroCall.gameObject.SetActive(false);
                    m_ctHaveHero.gameObject.SetActive(false);
                    m_ctUnHaveHero.gameObject.SetActive(false);
                }
                else
                {
                    m_btHeroCall.gameObject.SetActive(true);
                    m_ctHaveHero.gameObject.SetActive(false);
                    m_ctUnHaveHero.gameObject.SetActive(false);
                }
            }
            else
            {
                m_btHeroCall.gameObject.SetActive(false);
                m_ctHaveHero.SetActive(false);
                m_ctUnHaveHero.SetActive(true);

                m_tfLockCost.text = _curItem.m_heroInfo.m_lockCostValue.ToString();

                if (!PlayerData.GetInstance().IsHeroUnlock(_curItem.m_heroInfo.m_id))
                {
                    m_btUnlockBuy.gameObject.SetActive(false);
                    m_btUnlockDisable.gameObject.SetActive(true);
                    SetIconVisable(m_iconListForLockBuy, _curItem.m_heroInfo.m_lockCostType);

                    SetIconVisable(m_iconListForUnlockDisable, _curItem.m_heroInfo.m_unlockCostType);
                    m_tfUnlockDisableCost.text = _curItem.m_heroInfo.m_unlockCostValue.ToString();
                }
                else
                {
                    m_btUnlockDisable.gameObject.SetActive(false);
                    m_btUnlockBuy.gameObject.SetActive(true);
                    SetIconVisable(m_iconListForLockBuy, _curItem.m_heroInfo.m_lockCostType);

                    SetIconVisable(m_iconListForUnlockBuy, _curItem.m_heroInfo.m_unlockCostType);
                    m_tfUnlockCost.text = _curItem.m_heroInfo.m_unlockCostValue.ToString();
                }

            }
        }
        else
        {
            //level up
            m_btHeroCall.gameObject.SetActive(false);
            m_ctHaveHero.SetActive(true);
            m_ctUnHaveHero.SetActive(false);
            m_btUp.interactable = true;
            m_btJinhua.interactable = true;
            _curItem = curItem;

            // A cost of -1, or a database level already at or above m_elevel, means the hero is at
            // its cap. In that case the upgrade container and bar are hidden, the max marker is
            // shown, and m_tfCost keeps its earlier text.
            int nextLevelCost = curItem.m_levelUpCost;

            if (nextLevelCost == -1 || (m_curItem.m_dbHeroInfo != null && m_curItem.m_dbHeroInfo.m_heroLevel >= m_curItem.m_heroInfo.m_elevel))
            {
                m_ctHaveHero.SetActive(false);
                m_goDesMax.SetActive(true);
                m_bar.gameObject.SetActive(false);
            }
            else
            {
                m_tfCost.text = nextLevelCost.ToString();
                m_tfCost2.text = m_tfCost.text;
            }
        }

        _skill1Des = string.Empty;
        _skill2Des = string.Empty;

        // m_skillList and m_roleUnlockLevelList are read by the same index i, so the unlock levels
        // must line up entry for entry with the skill ids.
        List<int> skillIdList = curItem.m_heroInfo.m_skillList;
        List<int> unlockLevelList = curItem.m_heroInfo.m_roleUnlockLevelList;

        //talent********
        SingleSkillInfo singleSkill = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillIdList[0]);
        if (singleSkill != null)
        {
            m_tfTalentDes.text = singleSkill.m_name;
        }
        //=============================================================
        int skillNum = 0;
        for (int i = 0; i < skillIdList.Count; i++)
        {
            SingleSkillInfo ss = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillIdList[i]);
            if (ss != null)
            {
                if (ss.m_type != SkillType.TalentSkill)
                {
                    skillNum++;
                    if (skillNum == 1)
                    {
                        _unlockName1 = ss.m_name;
                        _unlockDes1 = ("LV." + unlockLevelList[i] + "解锁");

                        m_tfSkillName1.text = InsertSpace(_unlockName1) + " : ";
                        m_tfSNDes1.text = ss.m_desc;

                        _skill1Des = ss.m_desc;
                    }
                    else if (skillNum == 2)
                    {
                        _unlockName2 = ss.m_name;
                        _unlockDes2 = ("LV." + unlockLevelList[i] + "解锁");

                        m_tfSkillName2.text = InsertSpace(_unlockName2) + " : ";
                        m_tfSNDes2.text = ss.m_desc;

                        _skill2Des = ss.m_desc;
                    }
                }
            }
        }

        // Blanks the name and description labels of any slot the loop above did not fill. With
        // skillNum 1, only slot 2 is cleared; with skillNum 0, both are cleared.
        for (int i = skillNum; i < 2; i++)
        {
            if (i == 0)
            {
                _unlockName1 = string.Empty;
                m_tfSkillName1.text = string.Empty;
                m_tfSNDes1.text = string.Empty;
            }
            else if (i == 1)
            {
                _unlockName2 = string.Empty;
                m_tfSkillName2.text = string.Empty;
                m_tfSNDes2.text = string.Empty;
            }
        }
        // Both buff labels start at "0", so an empty list shows 0. The first additional skill sets
        // the coin buff, and every later one overwrites the score buff, so with three entries the
        // third wins. Each value comes from the skill's first effect id plus "%".
        List<int> addSkillIdList = curItem.m_heroLevel.m_additionSkillIdList;
        m_tfBuffCoin.text = "0";
        m_tfBuffScore.text = "0";
        for (int i = 0; i < addSkillIdList.Count; i++)
        {
            SingleSkillInfo addSkill = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(addSkillIdList[i]);
            SingleSkillEffectInfo addEffect = ConfigMgr.GetInstance()
                .m_configParse.libSKillEffectInfo.GetInfoByID(addSkill.m_effects[0]);
            if (i == 0)
            {
                m_tfBuffCoin.text = GameTool.GetSkillEffectValue(addEffect, "value") + "%";
            }
            else
            {
                m_tfBuffScore.text = GameTool.GetSkillEffectValue(addEffect, "value") + "%";
            }
        }

        // Next-level buffs are shown only for an owned hero below m_elevel that has a next level
        // entry. Otherwise both containers are hidden.
        if (_curItem.m_dbHeroInfo != null && _curItem.m_dbHeroInfo.m_heroLevel < _curItem.m_heroInfo.m_elevel && curItem.m_nextHeroLevel != null)
        {
            m_ctNextCoin.SetActive(true);
            m_ctNextScore.SetActive(true);
            List<int> nextAddSkillIdList = curItem.m_nextHeroLevel.m_additionSkillIdList;
            m_tfNextBuffCoin.text = "0";
            m_tfNextBuffScore.text = "0";
            for (int i = 0; i < nextAddSkillIdList.Count; i++)
            {
                SingleSkillInfo addSkill = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(nextAddSkillIdList[i]);
                SingleSkillEffectInfo addEffect = ConfigMgr.GetInstance()
                    .m_configParse.libSKillEffectInfo.GetInfoByID(addSkill.m_effects[0]);
                if (i == 0)
                {
                    m_tfNextBuffCoin.text = GameTool.GetSkillEffectValue(addEffect, "value") + "%";
                }
                else
                {
                    m_tfNextBuffScore.text = GameTool.GetSkillEffectValue(addEffect, "value") + "%";
                }
            }
        }
        else
        {
            m_ctNextCoin.SetActive(false);
            m_ctNextScore.SetActive(false);
        }

        // Each dictionary in m_itemList is expected to hold one entry: the key is the item id as a
        // string and the value is the count needed. With more than one key, later keys overwrite
        // earlier ones in the same HeroUpData.
        List<Dictionary<string, int>> list = curItem.m_itemList;

        // Material and star-up controls are built only for an owned hero below its level cap.
        if (m_curItem.m_dbHeroInfo != null && m_curItem.m_dbHeroInfo.m_heroLevel < m_curItem.m_heroInfo.m_elevel)
        {
            bool isStarUp = false;

            // A level listed in m_upStarList switches the screen to star-up. For example, with
            // [10, 20] and m_level 10, the star-up button and bar are shown instead of the normal
            // level-up button.
            foreach (int num in m_curItem.m_heroInfo.m_upStarList)
            {
                if (num == m_curItem.m_level)
                {
                    isStarUp = true;
                    break;
                }
            }

            // In star-up mode the bar is always shown, even with an empty list. In normal mode it
            // is shown only when materials are required.
            if (isStarUp)
            {
                m_btList[0].SetActive(false);
                m_btList[1].SetActive(true);
                m_bar.gameObject.SetActive(true);

                List<HeroUpData> upDataList = new List<HeroUpData>();
                foreach (var item in list)
                {
                    HeroUpData data = new HeroUpData();
                    foreach (string key in item.Keys)
                    {
                        data.m_itemId = int.Parse(key);
                        data.m_needNum = item[key];
                    }
                    upDataList.Add(data);
                }
                m_bar.InitView(upDataList);
            }
            else
            {
                m_btList[0].SetActive(true);
                m_btList[1].SetActive(false);

                if (list.Count > 0)
                {
                    m_bar.gameObject.SetActive(true);
                    List<HeroUpData> upDataList = new List<HeroUpData>();
                    foreach (var item in list)
                    {
                        HeroUpData data = new HeroUpData();
                        foreach (string key in item.Keys)
                        {
                            data.m_itemId = int.Parse(key);
                            data.m_needNum = item[key];
                        }
                        upDataList.Add(data);
                    }
                    m_bar.InitView(upDataList);
                }
                else
                {
                    m_bar.gameObject.SetActive(false);
                }
            }
            // Runs after m_bar.InitView, because the tip decision reads m_bar.m_isEnough.
            SetTipVisible();
        }

        // Current and next tool-boost skill ids for the skill bar. The next list stays null when
        // there is no next level.
        List<int> toolSkillIdList = _curItem.m_heroLevel.m_tooleHeightenSkillIdList;
        List<int> nextToolSkillIdList = null;
        if (_curItem.m_nextHeroLevel != null)
        {
            nextToolSkillIdList = _curItem.m_nextHeroLevel.m_tooleHeightenSkillIdList;
        }

        m_skillBar.InitView(toolSkillIdList, nextToolSkillIdList);

        // The extra buy button is hidden by default. The two hero-specific checks below override
        // the button layout chosen earlier in this method.
        m_btAishiBuy.gameObject.SetActive(false);

        // For hero 100003 while unowned, only the call button is shown, whatever its unlock cost
        // type selected above.
        if (curItem.m_heroInfo.m_id == 100003 && curItem.m_dbHeroInfo == null)
        {
            m_ctHaveHero.gameObject.SetActive(false);
            m_ctUnHaveHero.gameObject.SetActive(false);
            m_btHeroCall.gameObject.SetActive(true);
        }
        // For hero 100008 while unowned, the call button is swapped for the extra buy button. Any
        // buy container chosen above stays as it was.
        if (curItem.m_heroInfo.m_id == 100008 && curItem.m_dbHeroInfo == null)
        {
            m_btHeroCall.gameObject.SetActive(false);
            m_btAishiBuy.gameObject.SetActive(true);
        }

    }
    #endregion

    /// <summary>
    /// Re-reads the bar before recomputing the tip, because SetTipVisible depends on the bar's
    /// m_isEnough.
    /// </summary>
    private void HandleBuyMaterial(object obj)
    {
        m_bar.RefreshView();
        SetTipVisible();
    }

    private void HandleMsgBuySuccessful(object obj)
    {
        SetTipVisible();
    }

    /// <summary>
    /// Shows the coin icon (index 0) for unlock_coin or the diamond icon (index 1) for
    /// unlock_diamond. Any other type leaves both icons as they were. The list needs at least two
    /// entries.
    /// </summary>
    private void SetIconVisable(List<GameObject> iconList, CallCostType type)
    {
        switch (type)
        {
            case CallCostType.unlock_coin:
                iconList[0].SetActive(true);
                iconList[1].SetActive(false);
                break;
            case CallCostType.unlock_diamond:
                iconList[0].SetActive(false);
                iconList[1].SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The tip is shown only for an owned hero below m_elevel when coins cover the cost in m_tfCost
    /// and either no materials are needed or the bar reports enough. For example, with a cost of
    /// 500 and 400 coins, the tip is hidden whatever the materials.
    /// </summary>
    private void SetTipVisible()
    {
        bool isCanUp = false;
        if (_curItem.m_dbHeroInfo != null && _curItem.m_dbHeroInfo.m_heroLevel < _curItem.m_heroInfo.m_elevel)
        {
            int cost = int.Parse(m_tfCost.text);
            if (cost <= PlayerData.GetInstance().m_coin)//coin enough
            {
                if (m_curItem.m_itemList.Count > 0)//has material
                {
                    if (m_bar.m_isEnough)
                    {
                        isCanUp = true;
                    }
                    else
                    {
                        isCanUp = false;
                    }
                }
                else
                {
                    isCanUp = true;
                }
            }
            else
            {
                isCanUp = false;
            }
        }

        m_goTip.SetActive(isCanUp);
        m_goTip2.SetActive(isCanUp);
    }

    /// <summary>
    /// Redraws after a level-up or star-up that has already taken the coins. It plays the level-up
    /// sound, updates the star and level labels, recomputes cost, materials, buffs and the skill
    /// bar, and refreshes only the stored skill strings, not the skill labels.
    /// </summary>
    private void RefreshViewForUp()
    {
        MSGCenter.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.ui_levelUp, true));
        m_heroScroll.m_starPos.SetStar(_curItem.m_sStar);

        // Example: with m_level 5 and m_elevelByStar 10, the label reads "LV.5/10".
        m_heroScroll.m_tfLevel.text = "LV." + _curItem.m_level + "/" + _curItem.m_elevelByStar;

        m_btUp.interactable = true;
        m_btJinhua.interactable = true;

        int nextLevelCost = _curItem.m_levelUpCost;

        if (nextLevelCost == -1 || (m_curItem.m_dbHeroInfo != null && m_curItem.m_dbHeroInfo.m_heroLevel >= m_curItem.m_heroInfo.m_elevel))
        {
            m_goDesMax.SetActive(true);
            m_ctHaveHero.SetActive(false);
        }
        else
        {
            m_tfCost.text = nextLevelCost.ToString();
            m_tfCost2.text = m_tfCost.text;

            // Hides the tips early when the new cost exceeds the coins left. When the hero is
            // still below its cap, SetTipVisible further down computes the final state.
            if (nextLevelCost > PlayerData.GetInstance().m_coin)
            {
                m_goTip.SetActive(false);
                m_goTip2.SetActive(false);
            }
        }

        //-----------------------------

        List<Dictionary<string, int>> list = _curItem.m_itemList;
        // Callers return early when m_dbHeroInfo is null, so it is used here without a null check.
        if (m_curItem.m_dbHeroInfo.m_heroLevel < m_curItem.m_heroInfo.m_elevel)
        {
            bool isStarUp = false;

            foreach (int num in m_curItem.m_heroInfo.m_upStarList)
            {
                if (num == m_curItem.m_level)
                {
                    isStarUp = true;
                    break;
                }
            }

            if (isStarUp)
            {
                m_btList[0].SetActive(false);
                m_btList[1].SetActive(true);
                m_bar.gameObject.SetActive(true);

                List<HeroUpData> upDataList = new List<HeroUpData>();
                foreach (var item in list)
                {
                    HeroUpData data = new HeroUpData();
                    foreach (string key in item.Keys)
                    {
                        data.m_itemId = int.Parse(key);
                        data.m_needNum = item[key];
                    }
                    upDataList.Add(data);
                }
                m_bar.InitView(upDataList);
            }
            else
            {
                m_btList[0].SetActive(true);
                m_btList[1].SetActive(false);

                if (list.Count > 0)
                {
                    m_bar.gameObject.SetActive(true);
                    List<HeroUpData> upDataList = new List<HeroUpData>();
                    foreach (var item in list)
                    {
                        HeroUpData data = new HeroUpData();
                        foreach (string key in item.Keys)
                        {
                            data.m_itemId = int.Parse(key);
                            data.m_needNum = item[key];
                        }
                        upDataList.Add(data);
                    }
                    m_bar.InitView(upDataList);
                }
                else
                {
                    m_bar.gameObject.SetActive(false);
                }
            }
            SetTipVisible();
        }

        //=============================================================

        _skill1Des = string.Empty;
        _skill2Des = string.Empty;

        List<int> skillIdList = _curItem.m_heroInfo.m_skillList;
        List<int> unlockLevelList = _curItem.m_heroInfo.m_roleUnlockLevelList;

        // Updates only the strings handed to OnClickBtInfo. The visible skill labels keep what
        // RefreshView wrote.
        int skillNum = 0;
        for (int i = 0; i < skillIdList.Count; i++)
        {
            SingleSkillInfo ss = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillIdList[i]);
            if (ss != null)
            {
                if (ss.m_type != SkillType.TalentSkill)
                {
                    skillNum++;
                    if (skillNum == 1)
                    {
                        _unlockName1 = ss.m_name;
                        _unlockDes1 = ("LV." + unlockLevelList[i] + "解锁");
                        _skill1Des = ss.m_desc;

                    }
                    else if (skillNum == 2)
                    {
                        _unlockName2 = ss.m_name;
                        _unlockDes2 = ("LV." + unlockLevelList[i] + "解锁");
                        _skill2Des = ss.m_desc;
                    }
                }
            }
        }

        for (int i = skillNum; i < 2; i++)
        {
            if (i == 0)
            {
                _unlockName1 = string.Empty;
            }
            else if (i == 1)
            {
                _unlockDes2 = string.Empty;
            }
        }

        // Same buff rules as in RefreshView: both labels reset to "0", the first additional skill
        // gives the coin buff, and any later one the score buff.
        List<int> addSkillIdList = _curItem.m_heroLevel.m_additionSkillIdList;
        m_tfBuffCoin.text = "0";
        m_tfBuffScore.text = "0";
        for (int i = 0; i < addSkillIdList.Count; i++)
        {
            SingleSkillInfo addSkill = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(addSkillIdList[i]);
            SingleSkillEffectInfo addEffect = ConfigMgr.GetInstance()
                .m_configParse.libSKillEffectInfo.GetInfoByID(addSkill.m_effects[0]);
            if (i == 0)
            {
                m_tfBuffCoin.text = GameTool.GetSkillEffectValue(addEffect, "value") + "%";
            }
            else
            {
                m_tfBuffScore.text = GameTool.GetSkillEffectValue(addEffect, "value") + "%";
            }
        }

        if (_curItem.m_dbHeroInfo != null && _curItem.m_dbHeroInfo.m_heroLevel < _curItem.m_heroInfo.m_elevel && _curItem.m_nextHeroLevel != null)
        {
            m_ctNextCoin.SetActive(true);
            m_ctNextScore.SetActive(true);
            List<int> nextAddSkillIdList = _curItem.m_nextHeroLevel.m_additionSkillIdList;
            m_tfNextBuffCoin.text = "0";
            m_tfNextBuffScore.text = "0";
            for (int i = 0; i < nextAddSkillIdList.Count; i++)
            {
                SingleSkillInfo addSkill = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(nextAddSkillIdList[i]);
                SingleSkillEffectInfo addEffect = ConfigMgr.GetInstance()
                    .m_configParse.libSKillEffectInfo.GetInfoByID(addSkill.m_effects[0]);
                if (i == 0)
                {
                    m_tfNextBuffCoin.text = GameTool.GetSkillEffectValue(addEffect, "value") + "%";
                }
                else
                {
                    m_tfNextBuffScore.text = GameTool.GetSkillEffectValue(addEffect, "value") + "%";
                }
            }
        }
        else
        {
            m_ctNextCoin.SetActive(false);
            m_ctNextScore.SetActive(false);
        }


        List<int> toolSkillIdList = _curItem.m_heroLevel.m_tooleHeightenSkillIdList;
        List<int> nextToolSkillIdList = null;
        if (_curItem.m_nextHeroLevel != null)
        {
            nextToolSkillIdList = _curItem.m_nextHeroLevel.m_tooleHeightenSkillIdList;
        }

        m_skillBar.InitView(toolSkillIdList, nextToolSkillIdList);
    }

    /// <summary>
    /// Level-up: it does nothing for an unowned hero or one at m_elevel. It reads the cost from
    /// m_tfCost; if materials are required and short, it opens the shortage panel and returns
    /// before any coins are taken. Otherwise it changes the level, takes the coins, redraws, and
    /// checks unlock-by-level and unlock-by-star rewards. If coins are short, it opens a quick-buy
    /// box for the best coin shop entry.
    /// </summary>
    public void OnClickLevelUp()
    {
        if (_curItem.m_dbHeroInfo == null) return;

        if (_curItem.m_dbHeroInfo.m_heroLevel < _curItem.m_heroInfo.m_elevel)//no elevel limit
        {
            int cost = int.Parse(m_tfCost.text);

            // During guide step 19 the coin check is bypassed, but cost is still subtracted
            // below, so m_coin can go negative on that path.
            if ((GuideManager.GetInstance().IsGuideActive()
                && GuideManager.GetInstance().GetCurStep() == 19)
                || cost <= PlayerData.GetInstance().m_coin)//coin enough
            {
                if (m_curItem.m_itemList.Count > 0)//has material
                {
                    if (m_bar.m_isEnough)
                    {
                        // Opens the database only if it is not already open, before the bar writes
                        // the material change. It is not closed here.
                        if (!DataMgr.GetInstance().m_db.m_opening)
                        {
                            DataMgr.GetInstance().m_db.OpenDB();
                        }
                        m_bar.RefreshDB();
                        _curItem.m_level = 1;
                        SDKManager.GetSDKManager().TDGAAddEvent("英雄升级", "英雄ID", m_curItem.m_heroName, "等级", _curItem.m_level);
                        _curItem.ResetView();
                        m_bar.Reset();
                        m_bar.gameObject.SetActive(false);
                    }
                    else
                    {
                        // The shortage panel gets the bar's m_tipDataList and two caption strings.
                        // Scrolling is disabled while it is open, and the tips are hidden.
                        SDKManager.GetSDKManager().TDGAAddEvent("英雄升级时材料不够弹出材料购买", "类型", "弹出");
                        PlayerData.GetInstance().m_canScroll = false;
                        m_goTip.SetActive(false);
                        m_goTip2.SetActive(false);
                        var msg = new Dictionary<string, object>();
                        msg.Add("list", m_bar.m_tipDataList);
                        msg.Add("tfTop", "角色升级还需要");
                        msg.Add("tfMid", "购买材料一共花费");
                        UIMgr.GetInstance().ShowPanel("unEnoughTipPanel", SceneMgr.GetInstance().m_goCurScene.transform, msg);
                        return;
                    }
                }
                else
                {
                    if (!DataMgr.GetInstance().m_db.m_opening)
                    {
                        DataMgr.GetInstance().m_db.OpenDB();
                    }
                    _curItem.m_level = 1;
                    SDKManager.GetSDKManager().TDGAAddEvent("英雄升级", "英雄ID", m_curItem.m_heroName, "等级", _curItem.m_level);
                    _curItem.ResetView();
                }

                // Coins are taken before RefreshViewForUp, so its "not enough coins" tip check
                // compares against the balance after the deduction.
                PlayerData.GetInstance().m_coin -= cost;

                RefreshViewForUp();

                SDKManager.GetSDKManager().TDGAAddConsumeCoinEvent("角色升级", cost);

                // Fires unlockHeroByLevel when the target hero is still locked and this hero's
                // level equals that hero's m_unlockValue parsed as an integer, for example "10" at
                // level 10.
                if (PlayerData.GetInstance().m_heroInfoByLevel != null)//unlock by level
                {
                    if (!PlayerData.GetInstance().IsHeroUnlock(PlayerData.GetInstance().m_heroInfoByLevel.m_id))
                    {
                        if (_curItem.m_level == int.Parse(PlayerData.GetInstance().m_heroInfoByLevel.m_unlockValue))//show unlock hero by level
                        {
                            MSGCenter.GetInstance().RunListener("unlockHeroByLevel", null);
                        }
                    }
                }

                // m_hero3StarIdList is a "|"-joined string of hero ids. The event fires only when
                // the star count reaches the threshold and this id is not already in the string,
                // for example "|100001" becoming "|100001|100002".
                if (PlayerData.GetInstance().m_heroInfoByHeroStar != null)//unlock by heroStar
                {
                    if (!PlayerData.GetInstance().IsHeroUnlock(PlayerData.GetInstance().m_heroInfoByHeroStar.m_id))
                    {
                        if (_curItem.m_sStar >= PlayerData.GetInstance().m_starNumForUnlockByHeroStar)
                        {
                            if (PlayerData.GetInstance().m_hero3StarIdList.IndexOf(_curItem.m_heroInfo.m_id.ToString()) == -1)
                            {
                                PlayerData.GetInstance().m_hero3StarIdList += "|" + _curItem.m_heroInfo.m_id;
                                MSGCenter.GetInstance().RunListener("unlockHeroByHeroStar", null);
                            }
                        }
                    }
                }

                m_spUpAni.gameObject.SetActive(true);
                m_spUpAni.state.SetAnimation(0, "efect", false);
            }
            else
            {
                m_goTip.SetActive(false);
                m_goTip2.SetActive(false);
                SingleShopInfo info = ConfigMgr.GetInstance().m_configParse.libShopInfo.getBestCoin();
                FastBuyBox.Create("Prefab/shop/", info, "fastBuyBox");
            }
        }

    }

    /// <summary>
    /// Star-up: unlike level-up, it has no level cap check and always requires the bar to report
    /// enough materials. On success it consumes materials, adds one to m_upStarNum, resets m_level
    /// to 1, takes the coins, redraws, then runs the same reward checks. The shortage branches
    /// match OnClickLevelUp.
    /// </summary>
    public void OnClickBtJinHua()
    {
        if (_curItem.m_dbHeroInfo == null) return;

        int cost = int.Parse(m_tfCost.text);

        if (cost <= PlayerData.GetInstance().m_coin)//coin enough
        {
            if (m_bar.m_isEnough)
            {
                if (!DataMgr.GetInstance().m_db.m_opening)
                {
                    DataMgr.GetInstance().m_db.OpenDB();
                }
                m_bar.RefreshDB();
                _curItem.m_dbHeroInfo.m_upStarNum++;
                _curItem.m_level = 1;
                _curItem.ResetView();
                m_bar.Reset();
                m_bar.gameObject.SetActive(false);

                PlayerData.GetInstance().m_coin -= cost;

                RefreshViewForUp();

                SDKManager.GetSDKManager().TDGAAddConsumeCoinEvent("角色升星", cost);

                if (PlayerData.GetInstance().m_heroInfoByLevel != null)//unlock by level
                {
                    if (_curItem.m_level == int.Parse(PlayerData.GetInstance().m_heroInfoByLevel.m_unlockValue))//show unlock hero by level
                    {
                        MSGCenter.GetInstance().RunListener("unlockHeroByLevel", null);
                    }
                }
                if (PlayerData.GetInstance().m_heroInfoByHeroStar != null)//unlock by heroStar
                {
                    if (!PlayerData.GetInstance().IsHeroUnlock(PlayerData.GetInstance().m_heroInfoByHeroStar.m_id))
                    {
                        if (_curItem.m_sStar >= PlayerData.GetInstance().m_starNumForUnlockByHeroStar)
                        {
                            if (PlayerData.GetInstance().m_hero3StarIdList.IndexOf(_curItem.m_heroInfo.m_id.ToString()) == -1)
                            {
                                PlayerData.GetInstance().m_hero3StarIdList += "|" + _curItem.m_heroInfo.m_id;
                                MSGCenter.GetInstance().RunListener("unlockHeroByHeroStar", null);
                            }
                        }
                    }
                }

                m_spUpAni.gameObject.SetActive(true);
                m_spUpAni.state.SetAnimation(0, "efect", false);
            }
            else
            {
                SDKManager.GetSDKManager().TDGAAddEvent("英雄升级时材料不够弹出材料购买", "类型", "弹出");
                PlayerData.GetInstance().m_canScroll = false;
                m_goTip.SetActive(false);
                m_goTip2.SetActive(false);
                var msg = new Dictionary<string, object>();
                msg.Add("list", m_bar.m_tipDataList);
                msg.Add("tfTop", "角色升级还需要");
                msg.Add("tfMid", "购买材料一共花费");
                UIMgr.GetInstance().ShowPanel("unEnoughTipPanel", SceneMgr.GetInstance().m_goCurScene.transform, msg);
                return;
            }
        }
        else
        {
            m_goTip.SetActive(false);
            m_goTip2.SetActive(false);
            SingleShopInfo info = ConfigMgr.GetInstance().m_configParse.libShopInfo.getBestCoin();
            FastBuyBox.Create("Prefab/shop/", info, "fastBuyBox");
        }
    }

    /// <summary>
    /// Packs the hero, its level data, the talent text and the stored slot strings into a
    /// HeroInfoData for the info panel. It disables scrolling while the panel is open.
    /// </summary>
    public void OnClickBtInfo()
    {
        PlayerData.GetInstance().m_canScroll = false;

        var data = new HeroInfoData();
        data.m_heroInfo = _curItem.m_heroInfo;
        data.m_heroLevelInfo = _curItem.m_heroLevel;
        data.m_talentDes = m_tfTalentDes.text;
        data.m_unlock_1 = _unlockName1;
        data.m_unlockDes_1 = _unlockDes1;
        data.m_skill1Des = m_skill1Des;
        data.m_skill2Des = m_skill2Des;
        data.m_unlock_2 = _unlockName2;
        data.m_unlockDes_2 = _unlockDes2;
        UIMgr.GetInstance().ShowPanel("heroInfoPanel", SceneMgr.GetInstance().m_goCurScene.transform, data);
    }
    #region unlock

    /// <summary>
    /// Diamond purchase. Hero 100008 costs a fixed 400 and goes through DoBuyHeroForUnlock, which
    /// adds the hero at level 1. Any other hero costs its m_lockCostValue and goes through
    /// DoBuyHeroForCall, which adds it at m_elevel. Diamonds are taken before the panel and
    /// database update.
    /// </summary>
    public void OnClickBtLockBuy()
    {
        if (_curItem.m_heroInfo.m_id == 100008)
        {
            if (GameTool.IsDiamondEnough(400))
            {
                PlayerData.GetInstance().m_canScroll = false;
                PlayerData.GetInstance().m_diamond -= 400;
                DoBuyHeroForUnlock();
            }
            else
            {
                SingleShopInfo info = ConfigMgr.GetInstance().m_configParse.libShopInfo.getBestDiamond();
                FastBuyBox.Create("Prefab/shop/", info, "fastBuyBox");
                // Set after Create. It tags the quick-buy box with the reason it was opened.
                FastBuyBox.whereInto = "解锁英雄砖石不足";
            }
            return;
        }

        if (GameTool.IsDiamondEnough(_curItem.m_heroInfo.m_lockCostValue))
        {
            PlayerData.GetInstance().m_canScroll = false;
            PlayerData.GetInstance().m_diamond -= _curItem.m_heroInfo.m_lockCostValue;
            DoBuyHeroForCall();
        }
        else
        {
            SingleShopInfo info = ConfigMgr.GetInstance().m_configParse.libShopInfo.getBestDiamond();
            FastBuyBox.Create("Prefab/shop/", info, "fastBuyBox");
            FastBuyBox.whereInto = "解锁英雄砖石不足";
        }
    }

    /// <summary>
    /// Routes the call button by unlock type. A gift unlock opens the gift whose id is
    /// m_unlockCostValue. heroClips and beatBoss close the door and then load their battle scene.
    /// Any other type does nothing except disable scrolling.
    /// </summary>
    public void OnClickBtCall()
    {
        PlayerData.GetInstance().m_canScroll = false;
        // Hero 100003, when not owned, opens gift 5 and nothing else, as HeroItem's call does.
        if (_curItem.m_heroInfo.m_id == 100003 && _curItem.m_dbHeroInfo == null)
        {
            SingleGiftInfo info = ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(5);
            info.m_isHidePrePanel = false;
            MSGCenter.GetInstance().RunListener("openGiftBox", info);
            return;
        }
        switch (_curItem.m_heroInfo.m_unlockType)
        {
            case HeroUnlockType.unlock_gift:
                SingleGiftInfo info = ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(_curItem.m_heroInfo.m_unlockCostValue);
                info.m_isHidePrePanel = false;
                MSGCenter.GetInstance().RunListener("openGiftBox", info);
                break;

            case HeroUnlockType.unlock_heroClips:
                UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "close", () =>
                {
                    SceneMgr.GetInstance().LoadScene("BattlePower", false);
                });
                break;

            case HeroUnlockType.unlock_beatBoss:
                UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "close", () =>
                {
                    SceneMgr.GetInstance().LoadScene("BattleBoss", false);
                });
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Pays the unlock price in coins or diamonds, according to m_unlockCostType, then adds the
    /// hero through DoBuyHeroForUnlock. Only the diamond shortage path sets the quick-buy tag.
    /// Other cost types do nothing beyond disabling scrolling.
    /// </summary>
    public void OnClickBtUnlockBuy()
    {
        PlayerData.GetInstance().m_canScroll = false;
        int buyCost = _curItem.m_heroInfo.m_unlockCostValue;

        switch (_curItem.m_heroInfo.m_unlockCostType)
        {
            case CallCostType.unlock_coin:
                if (PlayerData.GetInstance().m_coin >= buyCost)
                {
                    PlayerData.GetInstance().m_coin -= buyCost;
                    DoBuyHeroForUnlock();
                }
                else
                {
                    SingleShopInfo info = ConfigMgr.GetInstance().m_configParse.libShopInfo.getBestCoin();
                    FastBuyBox.Create("Prefab/shop/", info, "fastBuyBox");
                }
                break;

            case CallCostType.unlock_diamond:
                if (PlayerData.GetInstance().m_diamond >= buyCost)
                {
                    PlayerData.GetInstance().m_diamond -= buyCost;
                    DoBuyHeroForUnlock();
                }
                else
                {
                    SingleShopInfo info = ConfigMgr.GetInstance().m_configParse.libShopInfo.getBestDiamond();
                    FastBuyBox.Create("Prefab/shop/", info, "fastBuyBox");
                    FastBuyBox.whereInto = "解锁英雄砖石不足";
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Shows the get panel with the item's current level and star, writes the hero to the database
    /// at level 1 with 0 as the third argument, and makes it the fighting hero. It then checks the
    /// star reward against the current level's star and broadcasts updateHeroItem.
    /// </summary>
    private void DoBuyHeroForUnlock()
    {
        var msg = new Dictionary<string, object>();
        msg.Add("hero", _curItem.m_heroInfo);
        msg.Add("sLevel", _curItem.m_level);
        msg.Add("sStar", _curItem.m_heroLevel.m_star);
        UIMgr.GetInstance().ShowPanel("heroGetPanel", SceneMgr.GetInstance().m_goCurScene.transform, msg);
        // Opens and closes the database around the single write, regardless of whether it was
        // already open.
        DataMgr.GetInstance().m_db.OpenDB();
        DataMgr.GetInstance().m_dbHeroLib.AddSingleInfo(_curItem.m_heroInfo.m_id, 1, 0);
        DataMgr.GetInstance().m_db.CloseDB();
        PlayerData.GetInstance().m_curFightingHeroId = _curItem.m_heroInfo.m_id;

        if (PlayerData.GetInstance().m_heroInfoByHeroStar != null && !PlayerData.GetInstance().IsHeroUnlock(PlayerData.GetInstance().m_heroInfoByHeroStar.m_id))
        {
            if (_curItem.m_heroLevel.m_star >= PlayerData.GetInstance().m_starNumForUnlockByHeroStar)
            {
                if (PlayerData.GetInstance().m_hero3StarIdList.IndexOf(_curItem.m_heroInfo.m_id.ToString()) == -1)
                {
                    PlayerData.GetInstance().m_hero3StarIdList += "|" + _curItem.m_heroInfo.m_id;
                    MSGCenter.GetInstance().RunListener("unlockHeroByHeroStar", null);
                }
            }
        }
        MSGCenter.GetInstance().RunListener("updateHeroItem", null);
    }

    /// <summary>
    /// Like DoBuyHeroForUnlock, but the hero is added at m_elevel and m_estar with 2 as the third
    /// argument, and PlayerData marks it unlocked. The star reward check uses m_estar.
    /// </summary>
    private void DoBuyHeroForCall()
    {
        var msg = new Dictionary<string, object>();
        msg.Add("hero", _curItem.m_heroInfo);
        msg.Add("sLevel", _curItem.m_heroInfo.m_elevel);
        msg.Add("sStar", _curItem.m_heroInfo.m_estar);
        UIMgr.GetInstance().ShowPanel("heroGetPanel", SceneMgr.GetInstance().m_goCurScene.transform, msg);
        DataMgr.GetInstance().m_db.OpenDB();
        DataMgr.GetInstance().m_dbHeroLib.AddSingleInfo(_curItem.m_heroInfo.m_id, _curItem.m_heroInfo.m_elevel, 2);
        DataMgr.GetInstance().m_db.CloseDB();
        PlayerData.GetInstance().SetHeroIsUnlock(_curItem.m_heroInfo.m_id, true);
        PlayerData.GetInstance().m_curFightingHeroId = _curItem.m_heroInfo.m_id;
        if (PlayerData.GetInstance().m_heroInfoByHeroStar != null && !PlayerData.GetInstance().IsHeroUnlock(PlayerData.GetInstance().m_heroInfoByHeroStar.m_id))
        {
            if (_curItem.m_heroInfo.m_estar >= PlayerData.GetInstance().m_starNumForUnlockByHeroStar)
            {
                if (PlayerData.GetInstance().m_hero3StarIdList.IndexOf(_curItem.m_heroInfo.m_id.ToString()) == -1)
                {
                    PlayerData.GetInstance().m_hero3StarIdList += "|" + _curItem.m_heroInfo.m_id;
                    MSGCenter.GetInstance().RunListener("unlockHeroByHeroStar", null);
                }
            }
        }
        MSGCenter.GetInstance().RunListener("updateHeroItem", null);
    }

    #endregion

    /// <summary>
    /// When the root scene is SelectLevel, leaving is blocked with a message while the fighting
    /// hero is not owned. Otherwise it disables scrolling, closes the door once, and loads the root
    /// scene, or Main when the root is "test".
    /// </summary>
    public void OnClickBtBack()
    {
        if (SceneMgr.GetInstance().m_rootScene == "SelectLevel")
        {
            bool isHave = DataMgr.GetInstance().m_dbHeroLib.hasOwnHero(PlayerData.GetInstance().m_curFightingHeroId);
            if (!isHave)
            {
                MsgBox.Create("出战英雄还未拥有,请立即召唤", 45, MsgBtType.bt_sure, null);
                return;
            }
        }

        PlayerData.GetInstance().m_canScroll = false;

        if (_canLoadScene)
        {
            _canLoadScene = false;
            UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform, "close", () =>
           {
               if (SceneMgr.GetInstance().m_rootScene == "test")
               {
                   SceneMgr.GetInstance().LoadScene("Main", false);
               }
               else
               {
                   SceneMgr.GetInstance().LoadScene(SceneMgr.GetInstance().m_rootScene, false);
               }
           });
        }//double click problem
    }


    /// <summary>
    /// Turns on mouse scrolling, which Start turned off.
    /// </summary>
    public void OnClickForScroll()
    {
        PlayerData.GetInstance().m_canScrollByMouse = true;
    }

    /// <summary>
    /// Read-only view of _curItem. The methods above use both names for the same item.
    /// </summary>
    public HeroItem m_curItem
    {
        get
        {
            return _curItem;
        }
    }

    /// <summary>
    /// Slot-one and slot-two skill descriptions, read by OnClickBtInfo.
    /// </summary>
    public string m_skill1Des
    {
        get
        {
            return _skill1Des;
        }
    }

    public string m_skill2Des
    {
        get
        {
            return _skill2Des;
        }
    }

    /// <summary>
    /// Spreads short names across a fixed width. A 3-character name gets three spaces between
    /// letters, so "ABC" becomes "A   B   C". A 4-character name gets one space, so "ABCD" becomes
    /// "A B C D". Any other length returns an empty string, so the label shows only " : ".
    /// </summary>
    private string InsertSpace(string str)
    {
        string result = string.Empty;
        char[] charArry = str.ToCharArray();
        int length = charArry.Length;
        if (length == 3)
        {
            for (int i = 0; i < length; i++)
            {
                char c = charArry[i];
                result += c;

                if (i < length - 1)
                {
                    result += "   ";
                }
            }
        }
        else if (length == 4)
        {
            for (int i = 0; i < length; i++)
            {
                char c = charArry[i];
                result += c;

                if (i < length - 1)
                {
                    result += " ";
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Removes the two MSGCenter handlers added in Awake, so messages sent after the scene is gone
    /// do not reach this object.
    /// </summary>
    private void OnDestroy()
    {
        MSGCenter.GetInstance().Remove("dbChangeByMaterial", HandleBuyMaterial);
        MSGCenter.GetInstance().Remove("msgBuySuccessful", HandleMsgBuySuccessful);
    }
}
