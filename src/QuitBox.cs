/*
 * Runs the exit confirmation panel, showing a gift picture picked by GetQuitShowInfo, with
 * tutorial guides hidden while it is open. Start waits 0.8 seconds and then ShowFirstDayTip may
 * open a MsgBox above the quit box. For a time-limited gift, Update rewrites the countdown every
 * frame. The gift picture opens the gift box and closes at once, cancel animates out, and quit
 * logs out and sends "EXIT_REQUEST".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using numerical;

public class QuitBox : BasePanel
{

    public Transform m_picture;
    public Text m_time;

    private SingleGiftInfo _info;
    private int _lastTime;

    public QuitBox() { }

    public override void Awake()
    {
        base.Awake();
        _needMask = true;
        _dgtBackKey = OnClickBtCancel;
    }

    public override void Start()
    {
        base.Start();
        // Invoke looks up the method by its string name, so renaming ShowFirstDayTip silently
        // stops the tip. Its delay runs on scaled time, which Create sets to 1.
        Invoke("ShowFirstDayTip",0.8f);
    }
    

    public static QuitBox Create()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;

        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("quitBox", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, () =>
        {
            QuitBox p = BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<QuitBox>("quitBox");
            p._info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetQuitShowInfo();
            // The countdown text stays empty unless Update finds a time-limited gift with a stored
            // start time.
            p.m_time.text = string.Empty;
            GameTool.AddPrefab(p._info.m_picture, "Prefab/gift/", p.m_picture);
            p.transform.SetAsLastSibling();

            //隐藏新手
            GuideManager.SetGuideVisible(false);
        }, false, false, string.Empty);
        // Resets the global time scale to 1 so this panel's tweens and the delayed tip can run.
        Time.timeScale = 1;
        return BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<QuitBox>("quitBox");
    }

    public void ShowFirstDayTip()
    {
        int meowtarouCount = BaseAllSceneSingleton<PlayerData>.GetInstance().m_signedWeeklyDayCount;
        int signedWeekCount = BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("signedWeeklyWeekCount");
        // The tip appears only when no signed week is recorded and the weekly day count is exactly
        // 1. The "exitClickLinqu" PlayerPrefs key picks the first-time message the first time and
        // the other message after that.
        if (signedWeekCount == 0 && meowtarouCount == 1)
        {
            if (!PlayerPrefs.HasKey("exitClickLinqu"))
            {
                MsgBox.Create("是否领取喵太郎？\n即刻领取喵太郎明天可以使用", 30, MsgBtType.bt_sure, null, MsgType.msg_normal, BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<QuitBox>("quitBox").m_parent.transform);
                PlayerPrefs.SetInt("exitClickLinqu", 1);
                if (Application.platform == RuntimePlatform.Android)
                {
                    // On Android, fetches the current Unity activity through JNI and calls its
                    // Java showNotification method. The using blocks release the Java references.
                    using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject currentActivity = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {

                            currentActivity.Call("showNotification");
                        }
                    }
                }
            }
            else
            {
                MsgBox.Create("已领取的喵太郎未使用，明天在来吧", 30, MsgBtType.bt_sure, null, MsgType.msg_normal, BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<QuitBox>("quitBox").m_parent.transform);
            }
        }
    }
    
    public override void Update()
    {
        base.Update();
        if (_info != null && _info.m_type == GiftType.TIME_LIMIT)
        {
            DBSingleGift dbInfo = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbGiftLib.GetDBById(_info.m_id);
            if (dbInfo != null)
            {
                // The expiry is the stored start time plus m_timeLimit seconds. For example, a
                // start of 10:00:00 with a limit of 3600 expires at 11:00:00, so a server time of
                // 10:15:30 shows 00:44:30. Rebuilding the TimeSpan drops the milliseconds from the
                // text.
                DateTime expireTime = Convert.ToDateTime(dbInfo.m_startTime).AddSeconds(_info.m_timeLimit);
                TimeSpan last = expireTime - BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime;
                m_time.text = new TimeSpan(last.Days, last.Hours, last.Minutes, last.Seconds).ToString();
            }
        }
    }

    public void OnClickGiftPic()
    {
        // The flag is set before "openGiftBox" is sent, so listeners can tell the gift box was
        // opened from this panel.
        _info.m_isQuitBoxCall = true;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", _info);
        

        //TDGA统计事件
        if (_info.m_type == GiftType.TIME_LIMIT)
        {
            SDKManager.GetSDKManager().TDGAAddEvent("玩家在退出界面点击限时礼包");
        }

        // Closes without the out animation.
        OnDestroyCallBack();
    }

    public void OnClickBtCancel()
    {
        PlayOutAct(new TweenCallback(OnDestroyCallBack));
    }

    public void OnClickBtQuit()
    {
        KTAccountManager.logout();
        // Logs out of the account first, then sends "EXIT_REQUEST" with a false payload.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("EXIT_REQUEST", false);
    }

    private void OnDestroyCallBack()
    {
        // Restores scrolling when no previous panel exists and shows the guides again. Then it
        // destroys the panel and its mask.
        if (!BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        }
        GuideManager.SetGuideVisible(true);
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("quitBox");
        GameObject.Destroy(m_goMask);
    }
}
