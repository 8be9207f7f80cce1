using System;
using UnityEngine;

/// <summary>
/// The game's clock. m_curServerTime starts from the local clock and moves on by each frame's
/// unscaled time (a paused battle does not stop it). SDKManager.GetNetTime writes the time
/// service's answer into it and sets m_isServerUpdateTime; the clock moves on from that answer.
/// </summary>
public class TimeMgr : BaseAllSceneSingleton<TimeMgr>
{
    public DateTime m_curServerTime;
    /// <summary>m_curServerTime came from the time service (false again when a request fails).</summary>
    public bool m_isServerUpdateTime;
    /// <summary>Set by Main once the home screen is shown.</summary>
    public bool m_canStop;
    /// <summary>The countdown to the next free lucky draw is running.</summary>
    public bool m_starFreeTimer;
    /// <summary>The countdown to the reset of the free draws is running.</summary>
    public bool m_starResetFreeTimer;

    public override void Awake()
    {
        base.Awake();
        m_curServerTime = DateTime.Now;
    }

    public override void Update()
    {
        base.Update();
        m_curServerTime = m_curServerTime.AddTicks((long)(Time.unscaledDeltaTime * TimeSpan.TicksPerSecond));
    }
}
