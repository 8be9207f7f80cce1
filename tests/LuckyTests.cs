/*
 * Tests the lucky draw panel opened from the home scene: free draws and their timers, ten-draws
 * for diamonds, unique weapons, the guide's free draw, and wearing a drawn weapon in the weapon
 * scene. OpenBoxes reaches the home scene and waits for the panel, ShownWeapons waits for the
 * result panel, and Weapons reads the owned weapon records, which grow by one for each weapon
 * drawn. Rare cases are set up by editing the config tables and PlayerData directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LuckyTests
{
    static PlayerData Data => PlayerData.GetInstance();
    static UIMgr Ui => BaseAllSceneSingleton<UIMgr>.GetInstance();
    static List<DBSingleWeapon> Weapons => DataMgr.GetInstance().m_dbWeaponLib.GetAllInfo();

    static LuckyBoxPanel OpenBoxes(World w)
    {
        w.ReachMain();
        BaseSingleSceneSingleton<Main>.GetInstance().OnClickBtLucky();
        w.RunUntil(() => Ui.GetUIByKe<LuckyBoxPanel>("luckyBoxPanel") != null);
        Host.Run(1);
        return Ui.GetUIByKe<LuckyBoxPanel>("luckyBoxPanel");
    }

    static WeaponGetPanel ShownWeapons(World w)
    {
        w.RunUntil(() => Ui.GetUIByKe<WeaponGetPanel>("weaponGetPanel") != null, 5);
        return Ui.GetUIByKe<WeaponGetPanel>("weaponGetPanel");
    }

    /// <summary>Runs a draw off the game's thread, so that an endless reroll fails the test instead of hanging it.</summary>
    static void Ends(Action draw)
    {
        // The draw fails the test if it hasn't finished within a minute, and an exception thrown
        // by the draw also fails it through the task's Exception.
        var task = System.Threading.Tasks.Task.Run(draw);
        Assert.True(System.Threading.SpinWait.SpinUntil(() => task.IsCompleted, TimeSpan.FromMinutes(1)), "the draw never ends");
        Assert.Null(task.Exception);
    }

    [Fact]
    public void FreeDrawsGiveAWeaponStartTheTimerAndAfterThreeWaitForTheReset()
    {
        string save;
        using (var w = new World())
        {
            save = w.Save;
            // Out of the time service's reach, so that no wall-clock answer undoes the clock's moves below.
            Host.HostMap.Remove(LocalServices.TimeHost);
            LuckyBar bar = OpenBoxes(w).m_luckyBar;
            Assert.Equal("剩余免费次数：3/3", bar.m_tfResidueNum.text);
            for (int i = 1; i <= 3; i++)
            {
                // Each free draw adds one weapon and shows its configured name.
                bar.OnClickBtFree();
                Assert.Equal(i, Weapons.Count);
                Assert.Equal(BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(Weapons.Last().m_weaponId).m_name, ShownWeapons(w).m_tfName.text);
                Host.Run(3);
                ShownWeapons(w).OnClickBtSure();
                Host.Run(1);
                if (i < 3)
                {
                    // Between draws the free timer runs: a click adds nothing and shows a wait of
                    // 9 to 10.1 minutes. Moving the server clock 11 minutes ahead and running one
                    // frame stops the timer.
                    Assert.True(TimeMgr.GetInstance().m_starFreeTimer);
                    bar.OnClickBtFree();
                    Assert.Equal(i, Weapons.Count);
                    Assert.InRange(TimeSpan.Parse(bar.m_tfFreeTime.text.Substring("领取时间 ".Length)), TimeSpan.FromMinutes(9), TimeSpan.FromMinutes(10.1));
                    TimeMgr.GetInstance().m_curServerTime += TimeSpan.FromMinutes(11);
                    Host.Frame();
                    Assert.False(TimeMgr.GetInstance().m_starFreeTimer);
                }
            }
            // After the third draw the reset timer runs, the exchange button replaces the free
            // one, and the 100 diamonds are untouched.
            Assert.True(TimeMgr.GetInstance().m_starResetFreeTimer);
            Assert.True(bar.m_btExchange.gameObject.activeSelf);
            Assert.False(bar.m_btFree.gameObject.activeSelf);
            Assert.Equal(100, Data.m_diamond);
        }
        using (var w = new World(save))
        {
            LuckyBar bar = OpenBoxes(w).m_luckyBar;
            Assert.Equal(3, Weapons.Count);
            Assert.True(bar.m_btExchange.gameObject.activeSelf);
            // Moving the clock 25 hours ahead resets the used count to 0 and brings the free
            // button back.
            TimeMgr.GetInstance().m_curServerTime += TimeSpan.FromHours(25);
            Host.Frame();
            Assert.Equal(0, Data.m_curFreeTimes);
            Assert.True(bar.m_btFree.gameObject.activeSelf);
        }
    }

    [Fact]
    public void TenDrawsTakeDiamondsAndHoldAThreeOrFiveStarWeaponAndTooFewOpenTheQuickBuy()
    {
        using (var w = new World())
        {
            LuckyBoxPanel panel = OpenBoxes(w);
            // The three-star ten-draw costs 45 of 100 diamonds, leaving 55. It adds 10 weapons,
            // and the first one comes from the three-star list.
            panel.m_threeStarBar.OnClickBtTen();
            Assert.Equal(55, Data.m_diamond);
            Assert.Equal(10, Weapons.Count);
            Assert.Contains(Weapons[0].m_weaponId, panel.m_threeIdList);
            WeaponGetPanel shown = ShownWeapons(w);
            w.RunUntil(() => shown.m_btOk.gameObject.activeSelf, 10);
            Assert.Equal(10, shown.m_mutilContent.m_gridList.Count(g => g.m_tfName.text != string.Empty));
            Input.PressKey(KeyCode.Escape);
            Host.Frame();
            Input.ReleaseKey(KeyCode.Escape);
            Host.Run(1);
            Assert.Null(Ui.GetUIByKe<WeaponGetPanel>("weaponGetPanel"));

            // With 55 diamonds the five-star ten-draw opens the diamond quick buy and adds
            // nothing. At 280 it spends all of them, its first weapon comes from the five-star
            // list, and none of its ten come from the one- or two-star lists.
            panel.m_fiveStarBar.OnClickBtTen();
            Assert.NotNull(Ui.GetUIByKe<FastBuyBox>("diamondBuyBox"));
            Assert.Equal(10, Weapons.Count);
            Ui.GetUIByKe<FastBuyBox>("diamondBuyBox").OnClickBtClose();
            Host.Run(1);
            Data.m_diamond = 280;
            panel.m_fiveStarBar.OnClickBtTen();
            Assert.Equal(0, Data.m_diamond);
            Assert.Contains(Weapons[10].m_weaponId, panel.m_fiveIdList);
            Assert.True(Weapons.Skip(10).All(x => !panel.m_oneIdList.Contains(x.m_weaponId) && !panel.m_twoIdList.Contains(x.m_weaponId)));
        }
    }

    [Fact]
    public void ATenDrawWhoseSureWeaponsAreAllUniqueAndDrawnEndsWithAnOrdinaryFirstPull()
    {
        using (var w = new World())
        {
            LuckyBoxPanel panel = OpenBoxes(w);
            var lib = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo;
            // Marks four weapons as unique and records them as obtained, so the draws must avoid
            // them. Ends fails the test if a draw rerolls forever.
            foreach (int id in new[] { 300005, 300006, 300008, 300009 })
            {
                lib.GetInfoByID(id).m_unique = true;
                Data.m_gettedUniWeaponList = id.ToString();
            }
            Data.m_diamond = 280;
            Ends(panel.m_fiveStarBar.OnClickBtTen);
            Assert.Equal(0, Data.m_diamond);
            Assert.Equal(10, Weapons.Count);
            WeaponGetPanel shown = ShownWeapons(w);
            w.RunUntil(() => shown.m_btOk.gameObject.activeSelf, 10);
            Assert.True(shown.m_btShare.gameObject.activeSelf);
            shown.OnClickBtSure();
            Host.Run(1);

            Data.m_diamond = 45;
            // A later three-star ten-draw at 45 diamonds brings the total to 20, and none of the
            // 20 weapons is one of the four.
            Ends(panel.m_threeStarBar.OnClickBtTen);
            Assert.Equal(20, Weapons.Count);
            Assert.True(Weapons.All(x => x.m_weaponId != 300005 && x.m_weaponId != 300006 && x.m_weaponId != 300008 && x.m_weaponId != 300009));
        }
    }

    [Fact]
    public void TheGuideDrawGivesTheGoldenCamelFreeAndRecordsNoRolledUniqueWeapon()
    {
        using (var w = new World())
        {
            LuckyBoxPanel panel = OpenBoxes(w);
            var lib = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo;
            // All existing weapons are marked unique before 300015 is added. Guide step 54 makes
            // the exchange the guide draw: it costs nothing, gives 300015 and records nothing in
            // the obtained-unique list.
            lib.m_infoList.ForEach(x => x.m_unique = true);
            lib.m_infoList.Add(new SingleWeaponInfo { m_id = 300015, m_resId = "weapon_300015", m_name = "金骆驼", m_des = string.Empty, m_sLevel = 1, m_eLevel = 5, m_sStar = 3, m_eStar = 5 });
            GuideManager.GetInstance().SetCurStep(54);
            Data.m_diamond = 0;
            panel.m_threeStarBar.OnClickBtExchange();
            Assert.Equal(0, Data.m_diamond);
            Assert.Equal(300015, Assert.Single(Weapons).m_weaponId);
            Assert.Equal(string.Empty, Data.m_gettedUniWeaponList);
            Assert.Equal("金骆驼", ShownWeapons(w).m_tfName.text);
        }
    }

    [Fact]
    public void AWeaponChosenInTheWeaponSceneIsWornByTheFightingHeroAndBackReturns()
    {
        using (var w = new World())
        {
            OpenBoxes(w).m_luckyBar.OnClickBtFree();
            ShownWeapons(w).OnClickBtSure();
            BaseSingleSceneSingleton<Main>.GetInstance().OnClickBtWeapon();
            w.RunUntil(() => Host.SceneName == "WeaponSelect");
            Host.Run(1);
            // m_id is the weapon's record id, not the config id in m_weaponId. The weapon scene
            // names each button weapon_ plus that record id, and clicking it puts the weapon on
            // hero 100001.
            int uid = Weapons[0].m_id;
            GameObject.Find("weapon_" + uid).GetComponent<Button>().OnPointerClick(null);
            Assert.Equal(uid, DataMgr.GetInstance().m_dbHeroLib.GetInfoByHeroId(100001).m_wearWeaponId);
            Assert.EndsWith("装备中", GameObject.Find("weapon_" + uid).GetComponent<Text>().text);
            Assert.Equal(Weapons[0].m_weaponId, Data.GetCurWeaponId());
            BaseSingleSceneSingleton<WeaponSelect>.GetInstance().OnClickBtBack();
            w.RunUntil(() => Host.SceneName == "Main");
        }
    }
}
