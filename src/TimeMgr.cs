using System;
using UnityEngine;

/// <summary>
/// The game's clock. m_curServerTime starts from the local clock and moves on by each frame's
/// unscaled time (a paused battle does not stop it). SDKManager.GetNetTime writes the time
/// service's answer into it and sets m_isServerUpdateTime; the clock moves on from that answer.
/// It also runs the lucky boxes' timers on that clock, kept in PlayerPrefs by their end time: the
/// next free draw, the reset of the free draws and the reset of the weapon shares; each sends its
/// message when it runs out (the resets also zero their counts).
/// </summary>
public class TimeMgr : BaseAllSceneSingleton<TimeMgr>
{
    public DateTime m_curServerTime;
    /// <summary>m_curServerTime came from the time service (false again when a request fails).</summary>
    public bool m_isServerUpdateTime;
    /// <summary>Set by Main once the home screen is shown.</summary>
    public bool m_canStop;
    private const string KEY_FREE_TIMER_END = "freeTimerEnd";
    private const string KEY_RESET_FREE_TIMER_END = "resetFreeTimerEnd";
    private const string KEY_RESET_SHARE_TIMER_END = "resetShareTimerEnd";
    private static readonly TimeSpan FREE_TIME = TimeSpan.FromMinutes(10);
    private static readonly TimeSpan RESET_FREE_TIME = TimeSpan.FromHours(24);
    private static readonly TimeSpan RESET_SHARE_TIME = TimeSpan.FromHours(24);

    /// <summary>The countdown to the next free lucky draw is running; setting it true starts it.</summary>
    public bool m_starFreeTimer
    {
        get { return PlayerPrefs.HasKey(KEY_FREE_TIMER_END); }
        set { SetTimer(KEY_FREE_TIMER_END, value, FREE_TIME); }
    }

    /// <summary>The countdown to the reset of the free draws is running; setting it true starts it.</summary>
    public bool m_starResetFreeTimer
    {
        get { return PlayerPrefs.HasKey(KEY_RESET_FREE_TIMER_END); }
        set { SetTimer(KEY_RESET_FREE_TIMER_END, value, RESET_FREE_TIME); }
    }

    /// <summary>The countdown to the reset of the weapon shares is running; setting it true starts it.</summary>
    public bool m_starResetShareTimerForW
    {
        get { return PlayerPrefs.HasKey(KEY_RESET_SHARE_TIMER_END); }
        set { SetTimer(KEY_RESET_SHARE_TIMER_END, value, RESET_SHARE_TIME); }
    }

    public override void Awake()
    {
        base.Awake();
        m_curServerTime = DateTime.Now;
    }

    public override void Update()
    {
        base.Update();
        m_curServerTime = m_curServerTime.AddTicks((long)(Time.unscaledDeltaTime * TimeSpan.TicksPerSecond));
        CheckTimer(KEY_FREE_TIMER_END, "updateLuckyBoxPanelForFree", null);
        CheckTimer(KEY_RESET_FREE_TIMER_END, "updateLuckyBoxPanelForResetFree", () => BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFreeTimes = 0);
        CheckTimer(KEY_RESET_SHARE_TIMER_END, "resetShareForW", () => BaseAllSceneSingleton<PlayerData>.GetInstance().m_curShareForWTimes = 0);
    }

    public string GetCountDownForNextFree()
    {
        return GetCountDown(KEY_FREE_TIMER_END);
    }

    public string GetCountDownForNextResetFree()
    {
        return GetCountDown(KEY_RESET_FREE_TIMER_END);
    }

    public string GetCountDownForNextResetShareWeapon()
    {
        return GetCountDown(KEY_RESET_SHARE_TIMER_END);
    }

    private void SetTimer(string key, bool isRun, TimeSpan length)
    {
        if (isRun)
        {
            PlayerPrefs.SetString(key, (m_curServerTime + length).Ticks.ToString());
        }
        else
        {
            PlayerPrefs.DeleteKey(key);
        }
    }

    private DateTime GetEndTime(string key)
    {
        return new DateTime(long.Parse(PlayerPrefs.GetString(key)));
    }

    /// <summary>The time left as "hh:mm:ss".</summary>
    private string GetCountDown(string key)
    {
        TimeSpan left = PlayerPrefs.HasKey(key) ? GetEndTime(key) - m_curServerTime : TimeSpan.Zero;
        if (left < TimeSpan.Zero)
        {
            left = TimeSpan.Zero;
        }
        return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }

    private void CheckTimer(string key, string msg, Action dgtEnd)
    {
        if (PlayerPrefs.HasKey(key) && m_curServerTime >= GetEndTime(key))
        {
            PlayerPrefs.DeleteKey(key);
            if (dgtEnd != null)
            {
                dgtEnd();
            }
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(msg, null);
        }
    }
}
