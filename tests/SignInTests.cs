using System;
using UnityEngine;
using Xunit;

public class SignInTests
{
    /// <summary>Opens Main on a save whose last visit and sign-in streak are as given.</summary>
    static World Visit(int firstDayAgo, int dayCount)
    {
        var w = new World();
        DateTime today = DateTime.Now;
        PlayerData.GetInstance().SetData("firstLogonTime", today.AddDays(-1).ToShortDateString());
        if (firstDayAgo >= 0) PlayerData.GetInstance().SetData("signedWeeklyFirstDay", today.AddDays(-firstDayAgo).ToShortDateString());
        PlayerData.GetInstance().m_signedWeeklyDayCount = dayCount;
        w.ReachMain();
        return w;
    }

    [Fact]
    public void TheFirstVisitOfADayOpensTheWeekGrantsTodaysRewardAndTheClaimMarksIt()
    {
        using (var w = Visit(-1, 0))
        {
            var panel = BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<SignedWeeklyPanel>("signWeeklyPanel");
            Assert.NotNull(panel);
            Assert.Equal(1500, PlayerData.GetInstance().m_coin);
            Assert.Equal(1, PlayerData.GetInstance().m_signedWeeklyDayCount);
            Assert.Equal(DateTime.Now.ToShortDateString(), PlayerData.GetInstance().GetDataString("firstLogonTime"));
            Assert.False(panel.imgMark[0].gameObject.activeSelf);
            panel.OnClickLinqu();
            Assert.True(panel.imgMark[0].gameObject.activeSelf);
        }
    }

    [Fact]
    public void TheStreakGoesOnTheNextDayRestartsAfterAMissedDayAndWrapsAfterDaySeven()
    {
        using (var w = Visit(1, 1))
        {
            Assert.Equal(120, PlayerData.GetInstance().m_diamond);
            Assert.Equal(2, PlayerData.GetInstance().m_signedWeeklyDayCount);
        }
        using (var w = Visit(3, 1))
        {
            Assert.Equal(1500, PlayerData.GetInstance().m_coin);
            Assert.Equal(1, PlayerData.GetInstance().m_signedWeeklyDayCount);
            Assert.Equal(DateTime.Now.ToShortDateString(), PlayerData.GetInstance().GetDataString("signedWeeklyFirstDay"));
        }
        using (var w = Visit(6, 6))
        {
            Assert.Equal(3000, PlayerData.GetInstance().m_coin);
            Assert.Equal(0, PlayerData.GetInstance().m_signedWeeklyDayCount);
        }
        using (var w = Visit(0, 1))
        {
            // Today is already signed: nothing more is granted.
            Assert.Equal(1000, PlayerData.GetInstance().m_coin);
            Assert.Equal(100, PlayerData.GetInstance().m_diamond);
            Assert.Equal(1, PlayerData.GetInstance().m_signedWeeklyDayCount);
        }
    }
}
