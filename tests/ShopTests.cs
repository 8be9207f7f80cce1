/*
 * Checks diamond gifts, real-money gifts, the time-limited gift's countdown and the quick-buy
 * boxes from Main. Money is read from PlayerData and bought items from the save's SQLite file.
 * Panel looks a panel up by its UIMgr key, and Db runs one SQL statement against game.db in the
 * World's save folder. Real-money buys come back unpaid unless
 * CmBillingAndroid.PayForNextCallInTest comes first.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

public class ShopTests
{
    static T Panel<T>(string key) => BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<T>(key);

    static long Db(World w, string sql)
    {
        // Each call opens a new connection with pooling off, so disposing it closes the file. A
        // statement with no result, such as the INSERT below, gives 0.
        using (var c = new SqliteConnection("Data Source=" + Path.Combine(w.Save, "game.db") + ";Pooling=False"))
        {
            c.Open();
            var cmd = c.CreateCommand();
            cmd.CommandText = sql;
            return Convert.ToInt64(cmd.ExecuteScalar() ?? 0L);
        }
    }

    [Fact]
    public void ADiamondGiftIsBoughtWithDiamondsOrOpensTheQuickBuyWhenTheyAreTooFew()
    {
        string save;
        using (var w = new World())
        {
            save = w.Save;
            w.ReachMain();
            Main main = BaseSingleSceneSingleton<Main>.GetInstance();
            main.OnClickWeaponGift();
            // The weapon gift is gift 9; with 100 diamonds it costs too much, so the buy opens the
            // diamond quick-buy instead.
            Assert.Equal(9, Panel<GiftBox>("giftBox").m_info.m_id);
            Panel<GiftBox>("giftBox").OnClickBtBuy();
            Host.Run(1);
            Assert.Equal(100, PlayerData.GetInstance().m_diamond);
            Assert.NotNull(Panel<FastBuyBox>("diamondBuyBox"));
            Panel<FastBuyBox>("diamondBuyBox").OnClickBtClose();
            Host.Run(1);
            Assert.Null(Panel<FastBuyBox>("diamondBuyBox"));

            // With 500 diamonds the buy goes through: 500 - 200 shows it costs 300. It raises
            // coins to 6000 and writes 10 of material 400002 to the database.
            PlayerData.GetInstance().m_diamond = 500;
            main.OnClickWeaponGift();
            Panel<GiftBox>("giftBox").OnClickBtBuy();
            Host.Run(1);
            Assert.Equal(200, PlayerData.GetInstance().m_diamond);
            Assert.Equal(6000, PlayerData.GetInstance().m_coin);
            Assert.Equal(10, Db(w, "SELECT num FROM material WHERE materialId = 400002"));
        }
        using (var w = new World(save))
        {
            w.ReachMain();
            // Once bought, the weapon gift button stays hidden in the next World.
            Assert.False(BaseSingleSceneSingleton<Main>.GetInstance().m_weaponGift.gameObject.activeSelf);
        }
    }

    [Fact]
    public void ARealMoneyGiftGoesToBillingWhichAnswersUnpaidAndTheGameGoesOn()
    {
        using (var w = new World())
        {
            w.ReachMain();
            Main main = BaseSingleSceneSingleton<Main>.GetInstance();
            main.OnClickBtGift2();
            Panel<GiftBox>("giftBox").OnClickBtBuy();
            Host.Run(1);
            // Unpaid, the game keeps running, the failure tip shows, hero 100003 is not given and
            // the gift button stays.
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains(Host.AllObjects(), g => g.GetComponent<FlyTip>() != null && g.GetComponent<FlyTip>().txt.text == "购买失败！");
            Assert.False(DataMgr.GetInstance().m_dbHeroLib.hasOwnHero(100003));
            Assert.True(main.m_btGift2.gameObject.activeSelf);

            // Only a test may make billing answer paid.
            CmBillingAndroid.PayForNextCallInTest();
            main.OnClickBtGift2();
            Panel<GiftBox>("giftBox").OnClickBtBuy();
            // Two frames run before the paid result is read.
            Host.Run(2);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(DataMgr.GetInstance().m_dbHeroLib.hasOwnHero(100003));
            Assert.False(main.m_btGift2.gameObject.activeSelf);
        }
    }

    [Fact]
    public void ATimeLimitedGiftCountsDown()
    {
        using (var w = new World())
        {
            w.ReachMain();
            // The start is the game's current server time cut to whole seconds, written as gift
            // 7's row.
            string start = TimeMgr.GetInstance().m_curServerTime.ToString("yyyy-MM-dd HH:mm:ss");
            Db(w, "INSERT INTO gift (giftId, startTime) VALUES (7, '" + start + "')");
            BaseSingleSceneSingleton<Main>.GetInstance().OnClickBtTimeLimitedGift();
            Host.Run(1);
            TimeSpan first = TimeSpan.Parse(Panel<GiftBox>("giftBox").m_time.text);
            // A gift that has just started shows just under 24 hours.
            Assert.InRange(first, TimeSpan.FromHours(23.9), TimeSpan.FromHours(24));
            // The clock follows the game's time (and the time service's answers, which come in real
            // time), so the text is checked against the clock rather than against the frames run.
            Host.Run(3);
            TimeSpan left = DateTime.Parse(start).AddHours(24) - TimeMgr.GetInstance().m_curServerTime;
            TimeSpan later = TimeSpan.Parse(Panel<GiftBox>("giftBox").m_time.text);
            // The shown time may trail the remainder worked out here by up to a second, or run
            // ahead of it by at most a tenth.
            Assert.InRange((left - later).TotalSeconds, -0.1, 1);
        }
    }

    [Fact]
    public void QuickBuyTradesDiamondsForCoinsAndStaminaOrOpensTheSubBoxAndRealMoneyComesBackUnpaid()
    {
        using (var w = new World())
        {
            w.ReachMain();
            Main main = BaseSingleSceneSingleton<Main>.GetInstance();
            main.OnClickBtPlusPower();
            Panel<FastBuyBox>("fastBuyBox").OnClickBtBuy();
            Host.Run(1);
            // Stamina goes to 50 for 20 diamonds, 100 to 80.
            Assert.Equal(50, PlayerData.GetInstance().m_power);
            Assert.Equal(80, PlayerData.GetInstance().m_diamond);

            main.OnClickBtPlusGold();
            FastBuyBox coins = Panel<FastBuyBox>("fastBuyBox");
            // The coins cost diamonds: the cost icon is the diamond's, and the dark close stays off.
            Assert.StartsWith("public_icon_diamond", coins.m_costIcon.transform.GetChild(0).name);
            Assert.False(coins.m_btCloseBlack.gameObject.activeSelf);
            coins.OnClickBtBuy();
            Host.Run(1);
            // The coins cost 50 diamonds (80 to 30) and raise coins to 6500.
            Assert.Equal(6500, PlayerData.GetInstance().m_coin);
            Assert.Equal(30, PlayerData.GetInstance().m_diamond);

            main.OnClickBtPlusGold();
            Panel<FastBuyBox>("fastBuyBox").OnClickBtBuy();
            Host.Run(1);
            // 30 diamonds are now too few, so coins stay put and the diamond sub box opens.
            Assert.Equal(6500, PlayerData.GetInstance().m_coin);
            FastBuyBox sub = Panel<FastBuyBox>("diamondBuyBox");
            Assert.NotNull(sub);
            sub.OnClickBtBuy();
            Host.Run(2);
            // The sub box sells diamonds for real money, which comes back unpaid: diamonds stay at
            // 30, time runs on and the sub box closes.
            Assert.Equal(30, PlayerData.GetInstance().m_diamond);
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(Panel<FastBuyBox>("diamondBuyBox"));
        }
    }
}
