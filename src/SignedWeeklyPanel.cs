/*
 * Runs the seven-day sign-in. InitView uses the server date and the stored first day and day count
 * to decide whether today's reward is due, then builds the week's seven rewards from the config
 * list and lays out icons, marks and highlights. When a reward is due it fires the reward message
 * and saves the advanced day and week counts. OnClickLinqu then reveals the just-claimed day's
 * mark, and OnClickBtSure restores scrolling and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using System.Collections.Generic;

public class SignedWeeklyPanel : BasePanel
{
    public UnityEngine.GameObject btSure;
    public UnityEngine.GameObject btLinqu;

    public UnityEngine.UI.Image[] imgDay = new Image[WEEK_DAYS];
    public UnityEngine.UI.Text[] texDay = new Text[6];
    /// <summary>
    /// imgToday and imgMask hold six entries: the highlight index is kept under 6 and day seven has
    /// no mask.
    /// </summary>
    public UnityEngine.UI.Image[] imgToday = new Image[6];

    public Transform[] ct_icon = new Transform[WEEK_DAYS];
    public Text[] texNum = new Text[WEEK_DAYS];
    public Image[] imgMark = new Image[WEEK_DAYS];
    public UnityEngine.UI.Image[] imgMask = new Image[6];

    /// <summary>
    /// _dayCount and _weekCount carry the claim from InitView to OnClickLinqu.
    /// </summary>
    int _dayCount;
    int _weekCount;
    DateTime _today;
    List<SingleSignedWeeklyInfo> _infoList;

    const int WEEK_DAYS = 7;

    public override void Awake() {
        base.Awake();
        _needMask = true;
    }

    public override void ShowUI() {
        base.ShowUI();
        InitView();
        _dgtBackKey = OnClickBtSure;
    }

    public void InitView() {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        gameObject.SetActive(true);
        _today = BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime;
        string firstDay = BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataString("signedWeeklyFirstDay");
        int dayCount = BaseAllSceneSingleton<PlayerData>.GetInstance().m_signedWeeklyDayCount;
        int weekCount = BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("signedWeeklyWeekCount");
        _infoList = new List<SingleSignedWeeklyInfo>(); 

        List<SingleSignedWeeklyInfo> listAll = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSignedWeeklyInfo.m_infoList;

        // Each week reads a block of seven config entries starting at weekCount × 7. For example,
        // weekCount 2 with 21 entries gives 14–20, while a block that would start past the end
        // falls back to block 0.
        int infoIndex = weekCount * WEEK_DAYS < listAll.Count ? weekCount * WEEK_DAYS : 0;
        int infoIndexEnd = infoIndex + WEEK_DAYS;

        bool hasSign = false;
        GameLog.Glog<SignedWeeklyPanel>(this, "FirstDay = " + firstDay);
        GameLog.Glog<SignedWeeklyPanel>(this, "DayCount = " + dayCount.ToString());
        GameLog.Glog<SignedWeeklyPanel>(this, "Today = " + _today.ToShortDateString());

        bool reloop = false;
        // The due date is the first day plus dayCount days. Equal to today means sign now, and
        // later means already signed today. Earlier means a day was missed, so firstDay is cleared
        // and the second pass restarts the week from today at day 0, keeping weekCount. Example:
        // first day D with dayCount 2 is due on D+2; opened on D+3, the week restarts.
        do {
            if (firstDay == string.Empty) {
                firstDay = _today.ToShortDateString();
                BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("signedWeeklyFirstDay", firstDay);
                dayCount = 0;
                hasSign = true;
                reloop = false;
            } else {
                if (System.Convert.ToDateTime(firstDay).AddDays(dayCount).Date < _today.Date) {
                    firstDay = string.Empty;
                    reloop = true;
                } else {
                    hasSign = System.Convert.ToDateTime(firstDay).AddDays(dayCount).Date == _today.Date;
                    reloop = false;
                }
            }
        } while (reloop);

        // Builds exactly 7 entries; i + WEEK_DAYS reads the next block, back to block 0 past the end
        // of the config list.
        for (int i = infoIndex; i < infoIndexEnd; i++) {
            // 如果拥有大雕，就给特殊的签到
            if (BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.hasOwnHero(100002)) {

                // Owners of that hero get the following block: in week 0 only when dayCount is 0
                // on opening, in later weeks always.
                if (weekCount == 0) { // 如果是第一个7天
                    if (dayCount == 0) {
                        _infoList.Add(listAll[(i + WEEK_DAYS) % listAll.Count]);
                    } else {
                        _infoList.Add(listAll[i]);
                    }
                } else {
                    _infoList.Add(listAll[(i + WEEK_DAYS) % listAll.Count]);
                }
            } else {
                _infoList.Add(listAll[i]);
            }
        }

        for (int i = 0; i < 6; i++) {
            imgToday[i].gameObject.SetActive(false);
        }
        // Marks and masks of unclaimed days, from dayCount on, are hidden; those of earlier days
        // are left as they are.
        for (int i = dayCount; i < WEEK_DAYS; i++) {
            imgMark[i].gameObject.SetActive(false);
            if (i != WEEK_DAYS - 1) {
                imgMask[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < WEEK_DAYS; i++) {
            ShowIconByInfo(_infoList[i], ct_icon[i]);
            texNum[i].text = "x" + _infoList[i].m_number.ToString();
        }

        int todayIndex = 0;
        // On the last day (dayCount 6), or when nothing is due, the highlight sits on the previous
        // day, which keeps the index under 6. With dayCount 0 and no sign (a finished week whose
        // next one starts tomorrow) this gives -1 and no day is highlighted.
        if (hasSign && dayCount < WEEK_DAYS - 1) {
            todayIndex = dayCount;
        } else {
            todayIndex = dayCount - 1;
        }

        if (todayIndex >= 0) {
            imgToday[todayIndex].gameObject.SetActive(true);
        }
        // The mark's Animator is enabled so it plays, the reward message carries the entry's id,
        // and dayCount advances modulo 7.
        if (hasSign) {
            imgMark[dayCount].gameObject.SetActive(true);
            imgMark[dayCount].GetComponent<Animator>().enabled = true;
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("signedWeeklyReward", _infoList[dayCount].m_id);

            dayCount = (dayCount + 1) % WEEK_DAYS;
            if (dayCount == 0) {
                // weekCount cycles through the full blocks in the config list; for example, 21
                // entries give 3 blocks, so week 2 wraps to 0.
                weekCount = (weekCount + 1) % (listAll.Count / WEEK_DAYS);
                // The next week starts tomorrow, so a visit later today finds nothing due.
                BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("signedWeeklyFirstDay", _today.AddDays(1).ToShortDateString());
            }

            BaseAllSceneSingleton<PlayerData>.GetInstance().m_signedWeeklyDayCount = dayCount;
            BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("signedWeeklyWeekCount", weekCount);
        } 
        // dayCount here is the count after this sign-in, back to 0 once day seven is claimed; the
        // just-claimed day's mark and mask (day seven has none) stay hidden until OnClickLinqu
        // shows them. _dayCount stays 0 only for a finished week whose next one starts tomorrow.
        int claimedCount = hasSign && dayCount == 0 ? WEEK_DAYS : dayCount;
        // Example: claiming day three leaves dayCount 3, which hides mark and mask 2. Claiming day
        // seven leaves dayCount 0, so claimedCount 7 hides mark 6 only. When today was already
        // signed, the latest claimed day is hidden the same way.
        if (claimedCount > 0 && claimedCount <= WEEK_DAYS) {
            imgMark[claimedCount - 1].gameObject.SetActive(false);
            if (claimedCount < WEEK_DAYS) {
                imgMask[claimedCount - 1].gameObject.SetActive(false);
            }
            _dayCount = claimedCount;
            _weekCount = weekCount;
        }
        // 签到 在进入这个界面的时候 算一次进度
        SDKManager.GetSDKManager().TDGAAddEventWithAccountInfo("签到", "签到进度", dayCount + "/" + WEEK_DAYS);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Restores the scrolling that InitView turned off; the panel is destroyed in the out
    /// animation's callback.
    /// </summary>
    public void OnClickBtSure() {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        PlayOutAct(OnDestroyCallBack);
    }

    public void OnClickLinqu() {
        btLinqu.SetActive(false);
        btSure.SetActive(true);
        // _dayCount is the day claimed in InitView, 0 when none of this week is; day seven has no
        // mask.
        if (_dayCount > 0) {
            imgMark[_dayCount - 1].gameObject.SetActive(true);
            if (_dayCount < WEEK_DAYS) {
                imgMask[_dayCount - 1].gameObject.SetActive(true);
            }
        }
        // Only after the very first claim (week 0, day one). Invoke looks the method up by its
        // name string, so renaming showOneDayTip stops the tip without a compile error.
        if (_weekCount == 0 && _dayCount == 1) {
            Invoke("showOneDayTip", 1);
        }
    }

    public void showOneDayTip() {
        MsgBox.Create("明天还可以领取英雄喵太郎哦", 30, MsgBtType.bt_sure, null, MsgType.msg_normal, m_parent.transform);
    }

    /// <summary>
    /// Picks the prefab id and folder from the reward type, reading the icon field from the
    /// matching config library. Weapon icons shrink to a fifth and coin and diamond icons double,
    /// relative to the container's current scale. Special entries override all of this with their
    /// own icon from the signWeekly folder and a scale of (1, 1, 0).
    /// </summary>
    private void ShowIconByInfo(SingleSignedWeeklyInfo info, Transform icon) {
        BaseSingleInfo bInfo = null;
        string resID = null;
        string path = null;

        switch (info.m_type) {
            case SignRewardType.MATERIAL:
                bInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(info.m_typeId);
                resID = (bInfo as SingleItemInfo).m_icon.ToString();
                path = "Prefab/material/";
                break;
            case SignRewardType.WEAPON:
                bInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(info.m_typeId);
                resID = (bInfo as SingleWeaponInfo).m_resId.ToString();
                path = "Prefab/weapon/";
                icon.localScale /= 5;
                break;
            case SignRewardType.HERO:
                bInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(info.m_typeId);
                resID = (bInfo as SingleHeroInfo).m_headId.ToString();
                path = "Prefab/head/";
                break;
            case SignRewardType.GOLD:
                resID = "public_icon_coin";
                path = "Prefab/com/";
                icon.localScale *= 2;
                break;
            case SignRewardType.DIAMOND:
                resID = "public_icon_diamond";
                path = "Prefab/com/";
                icon.localScale *= 2;
                break;
            case SignRewardType.TOOL:
                bInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolInfo.GetInfoByID(info.m_typeId);
                resID = (bInfo as SingleToolInfo).m_icon.ToString();
                path = "Prefab/skill/";
                break;
        }

        if (info.m_isSpecial) {
            resID = info.m_icon;
            path = "Prefab/signWeekly/";
            icon.localScale = new Vector3(1, 1);
        }

        GameTool.AddPrefab(resID, path, icon);
    }

    /// <summary>
    /// When the stored firstLogon value is above 0, closing this panel opens the announcement panel
    /// in the current scene.
    /// </summary>
    public override void OnDestroy() {
        base.OnDestroy();
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("firstLogon") > 0) {
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("announcementPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform);
        }
    }

    /// <summary>
    /// Also destroys the base panel's background mask object.
    /// </summary>
    private void OnDestroyCallBack() {
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("signWeeklyPanel");
        Destroy(m_goMask);
    }
}
