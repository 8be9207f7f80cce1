/*
 * Checks the weekly sign-in on reaching Main: which day's reward is granted on arrival, how the
 * streak count moves and that a claim marks the day. Visit writes the stored dates and count
 * before Main is reached. The tests vary how many days ago the week began against how many days
 * are already signed.
 */
using System;
using UnityEngine;
using Xunit;

public class SignInTests
{
    /// <summary>Opens Main on a save whose last visit and sign-in streak are as given.</summary>
    static World Visit(int firstDayAgo, int dayCount, int heroId = 0)
    {
        // firstLogonTime is set to yesterday so every visit is a new day. signedWeeklyFirstDay is
        // written only when firstDayAgo is 0 or more, so -1 leaves no week started. The hero is
        // added before Main is reached, and the caller disposes the returned World.
        var w = new World();
        DateTime today = DateTime.Now;
        if (heroId != 0) DataMgr.GetInstance().m_dbHeroLib.AddSingleInfo(heroId, 1, 0);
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
            // Day one of a new week grants 1500 coins on arrival and moves the count to 1, before
            // any claim.
            Assert.Equal(1500, PlayerData.GetInstance().m_coin);
            Assert.Equal(1, PlayerData.GetInstance().m_signedWeeklyDayCount);
            Assert.Equal(DateTime.Now.ToShortDateString(), PlayerData.GetInstance().GetDataString("firstLogonTime"));
            // The day's mark shows only after OnClickLinqu.
            Assert.False(panel.imgMark[0].gameObject.activeSelf);
            panel.OnClickLinqu();
            Assert.True(panel.imgMark[0].gameObject.activeSelf);
        }
        // An owner of hero 100002 takes the next block of the week's list, back to the first past its end.
        using (var w = Visit(-1, 0, 100002))
        {
            Assert.NotNull(BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<SignedWeeklyPanel>("signWeeklyPanel"));
            Assert.Equal(1500, PlayerData.GetInstance().m_coin);
            Assert.Equal(1, PlayerData.GetInstance().m_signedWeeklyDayCount);
        }
    }

    [Fact]
    public void TheStreakGoesOnTheNextDayRestartsAfterAMissedDayAndWrapsAfterDaySeven()
    {
        // Here the days since the week began, set against the count, decide the outcome: equal (1
        // and 1, 6 and 6) goes on, more (3 and 1) restarts and less (0 and 1) means today is done.
        using (var w = Visit(1, 1))
        {
            // Day two grants 20 diamonds, 100 to 120.
            Assert.Equal(120, PlayerData.GetInstance().m_diamond);
            Assert.Equal(2, PlayerData.GetInstance().m_signedWeeklyDayCount);
        }
        using (var w = Visit(3, 1))
        {
            Assert.Equal(1500, PlayerData.GetInstance().m_coin);
            Assert.Equal(1, PlayerData.GetInstance().m_signedWeeklyDayCount);
            // A restart moves the week's first day to today.
            Assert.Equal(DateTime.Now.ToShortDateString(), PlayerData.GetInstance().GetDataString("signedWeeklyFirstDay"));
        }
        string save;
        using (var w = Visit(6, 6))
        {
            save = w.Save;
            // Day seven grants 2000 coins, 1000 to 3000, and the count wraps to 0.
            Assert.Equal(3000, PlayerData.GetInstance().m_coin);
            Assert.Equal(0, PlayerData.GetInstance().m_signedWeeklyDayCount);
            var panel = BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<SignedWeeklyPanel>("signWeeklyPanel");
            panel.OnClickLinqu();
            Assert.True(panel.imgMark[6].gameObject.activeSelf);
        }
        using (var w = new World(save))
        {
            // The panel opens again the same day: the finished week grants nothing more.
            PlayerData.GetInstance().SetData("firstLogonTime", DateTime.Now.AddDays(-1).ToShortDateString());
            w.ReachMain();
            BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<SignedWeeklyPanel>("signWeeklyPanel").OnClickLinqu();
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
