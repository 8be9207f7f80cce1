/*
 * Exercises the shop, the gift panel, the activity list, the reward box and the rank list from
 * Main, checking coins, diamonds, activity progress and panel texts. Open, Item and Tap drive
 * panels by their UIMgr keys and button names, and each runs a frame so results can be read.
 * Activity feeds progress in through the message center. Real-money buys come back unpaid unless
 * CmBillingAndroid.PayForNextCallInTest is called first. Two tests reopen a save in a second World
 * to check what was kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopActivityTests
{
    static PlayerData Data => PlayerData.GetInstance();
    static UIMgr Ui => BaseAllSceneSingleton<UIMgr>.GetInstance();
    static Main Home => BaseSingleSceneSingleton<Main>.GetInstance();

    static T Open<T>(World w, Action opener, string key)
    {
        opener();
        // Waits up to 5 for the panel and runs one more frame before reading it back.
        w.RunUntil(() => Ui.GetUIByKe<T>(key) != null, 5);
        Host.Run(1);
        return Ui.GetUIByKe<T>(key);
    }

    /// <summary>
    /// Inactive children are searched too, so a hidden item can be found and its activeSelf
    /// checked; First throws when no button has that name.
    /// </summary>
    static GameObject Item(BasePanel panel, string name) => panel.GetComponentsInChildren<Button>(true).First(b => b.name == name).gameObject;

    static void Tap(BasePanel panel, string name)
    {
        // The click goes straight to the Button with no event data, then one frame runs.
        Item(panel, name).GetComponent<Button>().OnPointerClick(null);
        Host.Run(1);
    }

    static bool FlyTipShows(string text) => Host.AllObjects().Any(g => g.GetComponent<FlyTip>() != null && g.GetComponent<FlyTip>().txt.text == text);

    static void Activity(ActivityType type, int value, int heroId = 0, BattleModel model = BattleModel.NULL)
    {
        // Progress goes in as an updateActivityDB message carrying an ActivityData built from the
        // arguments; heroId 0 and BattleModel.NULL are the defaults.
        MSGCenter.GetInstance().RunListener("updateActivityDB", new ActivityData(type, value, heroId, model));
    }

    [Fact]
    public void TheShopOpensOnItsGiftTabTradesDiamondsAndItsRealMoneyPacksAndTheFirstChargeGiftComeBackUnpaid()
    {
        using (var w = new World())
        {
            w.ReachMain();
            ShopPanel shop = Open<ShopPanel>(w, Home.OnClickBtShop, "shopPanel");
            Assert.Equal("open", Ui.m_stateName);
            // The shop opens on the gift tab: a gift item is active and a coin item is not.
            Assert.True(Item(shop, "shop_103").activeSelf);
            Assert.False(Item(shop, "shop_201").activeSelf);
            // Without the true flag only active buttons are found, so this counts the four tabs
            // that show.
            Assert.Equal(4, shop.GetComponentsInChildren<Button>().Count(b => b.name.StartsWith("tab_")));

            // shop_103 costs real money: unpaid, the diamonds stay at 100, time keeps running and
            // the failure fly tip shows.
            Tap(shop, "shop_103");
            Assert.Equal(100, Data.m_diamond);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(FlyTipShows("购买失败！"));

            Tap(shop, "tab_SHOP_COIN");
            Assert.False(Item(shop, "shop_103").activeSelf);
            // The label keeps two spaces between the amount and the price.
            Assert.Equal("2000  钻石 20", Item(shop, "shop_201").GetComponent<Text>().text);
            Tap(shop, "shop_201");
            // The coin item is confirmed in the quick-buy box: 2000 coins for 20 diamonds take
            // coins from 1000 to 3000 and diamonds from 100 to 80.
            Ui.GetUIByKe<FastBuyBox>("fastBuyBox").OnClickBtBuy();
            Assert.Equal(3000, Data.m_coin);
            Assert.Equal(80, Data.m_diamond);

            // Closing the shop removes it from UIMgr and lets the home screen scroll again.
            shop.OnClickBtClose();
            Assert.Null(Ui.GetUIByKe<ShopPanel>("shopPanel"));
            Assert.True(Data.m_canScroll);

            GiftPanel gift = Open<GiftPanel>(w, Home.OnClickBtGift, "giftPanel");
            Assert.Equal("新手礼包", gift.m_txName.text);
            Assert.Equal("￥ 6", gift.m_txPrice.text);
            // The starter gift is real money too: unpaid, coins stay at 3000 and its sign row
            // stays unsigned.
            gift.OnClickBtBuy();
            Host.Run(1);
            Assert.Equal(3000, Data.m_coin);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(DataMgr.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, 1).m_isSigned);
            // Escape is held for one frame and then released, and the gift panel is gone after it.
            Input.PressKey(KeyCode.Escape);
            Host.Run(1);
            Input.ReleaseKey(KeyCode.Escape);
            Assert.Null(Ui.GetUIByKe<GiftPanel>("giftPanel"));
        }
    }

    [Fact]
    public void AChargeReachesItsActivityWhoseRewardsAreGrantedOnceInTheRewardBoxAndTheRedDotFollows()
    {
        using (var w = new World())
        {
            w.ReachMain();
            Assert.False(Home.m_tipForActivity.activeSelf);
            ShopPanel shop = Open<ShopPanel>(w, Home.OnClickBtShop, "shopPanel");
            Tap(shop, "tab_SHOP_DIAMOND");
            // Only the next billing call answers paid.
            CmBillingAndroid.PayForNextCallInTest();
            Tap(shop, "shop_105");
            Host.Run(1);
            // Diamonds go from 100 to 450, and Main's activity red dot turns on.
            Assert.Equal(450, Data.m_diamond);
            Assert.True(Home.m_tipForActivity.activeSelf);
            shop.OnClickBtClose();

            ActivityPanel panel = Open<ActivityPanel>(w, Home.OnClickBtActivity, "activityPanel");
            // The charge counts 300 toward the activity, which fills its target.
            Assert.Equal("累计充值300钻石 300/300", Item(panel, "activity_1").GetComponent<Text>().text);
            // The claim shows 5000 in the first slot and 2 in the second; coins go from 1000 to
            // 6000 and tool 500004 is added.
            Tap(panel, "activity_1");
            RewardBox box = Ui.GetUIByKe<RewardBox>("rewardBox");
            Assert.Equal("数量: 5000", box.m_txNum[0].text);
            Assert.Equal("数量: 2", box.m_txNum[1].text);
            Assert.Equal(6000, Data.m_coin);
            Assert.Contains(500004, DataMgr.GetInstance().m_dbToolLib.GetToolIdList());
            Assert.False(Home.m_tipForActivity.activeSelf);
            Assert.EndsWith(" 已领取", Item(panel, "activity_1").GetComponent<Text>().text);

            box.OnClickBtSure();
            Host.Run(1);
            Assert.Null(Ui.GetUIByKe<RewardBox>("rewardBox"));
            // A second claim of the same row opens no box and grants no coins.
            Tap(panel, "activity_1");
            Assert.Null(Ui.GetUIByKe<RewardBox>("rewardBox"));
            Assert.Equal(6000, Data.m_coin);
            panel.OnClickBtClose();
            Assert.True(Data.m_canScroll);

            // Five rewards, of an activity or of a redeem code, fill the box's four slots.
            var five = new SingleActivityInfo { m_rewardType = Enumerable.Repeat(ActivityRewardType.GOLD, 5).ToList(), m_rewardId = new List<int>(), m_rewardNumber = new List<int> { 1, 2, 3, 4, 5 } };
            RewardBox.Create(RewardType.ACTIVITY, five).OnClickBtSure();
            Host.Run(1);
            // The code string holds three colon-separated groups of five values, so it too carries
            // five rewards; the fourth slot shows 4.
            box = RewardBox.Create(RewardType.REDEEM_CODE, null, "3|3|3|3|4:0|0|0|0|0:1|2|3|4|5");
            Assert.Equal("数量: 4", box.m_txNum[3].text);
        }
    }

    [Fact]
    public void ProgressCountsOnlyForTheActivitysHeroAndModeAndAClaimWaitsForTheTarget()
    {
        using (var w = new World())
        {
            w.ReachMain();
            // Five diamonds spent go to activity 2, with hero -1.
            Activity(ActivityType.EXPEND_DIAMOND, 5, -1);
            // Of the three round events only hero 100001 in level mode counts for activity 3; the
            // first has the wrong hero and the second the wrong mode.
            Activity(ActivityType.HERO_MODEL_ROUND, 1, 100003, BattleModel.BATTLE_LEVEL);
            Activity(ActivityType.HERO_MODEL_ROUND, 1, 100001, BattleModel.BATTLE_ENDLESS);
            Activity(ActivityType.HERO_MODEL_ROUND, 1, 100001, BattleModel.BATTLE_LEVEL);
            // Both distances count toward activity 4: 3000 + 2500 = 5500.
            Activity(ActivityType.HERO_MODEL_DISTANCE, 3000, 100003, BattleModel.BATTLE_ENDLESS);
            Activity(ActivityType.HERO_MODEL_DISTANCE, 2500, 100001, BattleModel.BATTLE_ENDLESS);
            DBActivityLib activities = DataMgr.GetInstance().m_dbActivityLib;
            Assert.Equal(5, activities.GetValue(2));
            Assert.Equal(1, activities.GetValue(3));
            Assert.Equal(5500, activities.GetValue(4));
            // Activity 1 has had no charge and stays at 0.
            Assert.Equal(0, activities.GetValue(1));

            ActivityPanel panel = Open<ActivityPanel>(w, Home.OnClickBtActivity, "activityPanel");
            // Activity 2 holds 5 of its 10, so the claim opens no box and grants no coins.
            Tap(panel, "activity_2");
            Assert.Null(Ui.GetUIByKe<RewardBox>("rewardBox"));
            Assert.Equal(1000, Data.m_coin);
            // Activity 4 has reached its target, and its claim pays 50 diamonds (100 to 150) and
            // 3000 coins (1000 to 4000).
            Tap(panel, "activity_4");
            Assert.Equal(150, Data.m_diamond);
            Assert.Equal(4000, Data.m_coin);
        }
    }

    [Fact]
    public void ABattleCountsItsRoundAndTheDiamondsSpentAndTheProgressIsKept()
    {
        string save;
        using (var w = new World())
        {
            // The save path is kept so a second World can read back what the battle wrote.
            save = w.Save;
            BattleTests.StartLevel(w);
            // Rush is pressed once in the level started by BattleTests.StartLevel, then the battle
            // runs on to the Win scene.
            UnityEngine.Object.FindObjectOfType<BattleUITxt>().OnClickRush();
            w.RunUntil(() => Host.SceneName == "Win", 90, BattleTests.Play);
        }
        using (var w = new World(save))
        {
            w.ReachMain();
            // The reopened save shows the red dot, 10 of 10 diamonds spent in battle and 1 of 3
            // rounds.
            Assert.True(Home.m_tipForActivity.activeSelf);
            ActivityPanel panel = Open<ActivityPanel>(w, Home.OnClickBtActivity, "activityPanel");
            Assert.Equal("战斗中消耗10钻石 10/10", Item(panel, "activity_2").GetComponent<Text>().text);
            Assert.Equal("大师兄闯关3次 1/3", Item(panel, "activity_3").GetComponent<Text>().text);
        }
    }

    [Fact]
    public void TheRankListPlacesThePlayerAmongTheCloudRowsAndTheSignInsCloseShowsTheCloudsAnnouncement()
    {
        // A new folder under the temp path means the first World starts with no rank rows.
        string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        using (var w = new World(save))
        {
            w.ReachMain();
            RankListPanel empty = Open<RankListPanel>(w, Home.OnClickBtRank, "rankListPanel");
            // With no rows, the rank list shows no text and the endless rank is an empty string.
            Assert.Empty(empty.GetComponentsInChildren<Text>());
            Assert.Equal(string.Empty, Data.GetRankByType(RankType.ENDLESS));
            // Best score 500 and a first logon of yesterday are stored for the next World, whose
            // Main then shows the weekly sign-in panel.
            Data.m_bestScoreEndless = 500;
            Data.SetData("firstLogonTime", DateTime.Now.AddDays(-1).ToShortDateString());
            Data.SetData("firstLogon", 1);
        }
        // The rank rows are written as RankInfo.json under bmob in the save folder before the
        // second World starts: A with 900 and B with 100.
        Directory.CreateDirectory(Path.Combine(save, "bmob"));
        File.WriteAllText(Path.Combine(save, "bmob", "RankInfo.json"), "{\"a\": {\"userName\": \"A\", \"score\": 900}, \"b\": {\"userName\": \"B\", \"score\": 100}}");
        using (var w = new World(save))
        {
            w.ReachMain();
            // The announcement is awaited only after the sign-in panel is closed.
            Ui.GetUIByKe<SignedWeeklyPanel>("signWeeklyPanel").OnClickBtSure();
            w.RunUntil(() => Ui.GetUIByKe<AnnouncementPanel>("announcementPanel") != null, 5);
            // The cloud's own BroadMsg row.
            Assert.Equal("欢迎来到游戏！每天签到都有奖励，祝你玩得开心。", Ui.GetUIByKe<AnnouncementPanel>("announcementPanel").m_txContent.text);
            Ui.GetUIByKe<AnnouncementPanel>("announcementPanel").OnClickBtClose();

            // The ranking was read at the start: the endless ready panel shows the place on its first open.
            Home.OnClickBtEndless();
            w.RunUntil(() => Ui.GetUIByKe<FightReadyPanel>("fightReadyPanel") != null);
            // 500 falls between 900 and 100, so the place is 2.
            Assert.Equal("2", Ui.GetUIByKe<FightReadyPanel>("fightReadyPanel").m_tfRanking.text);
            Ui.GetUIByKe<FightReadyPanel>("fightReadyPanel").OnClickBtBack();
            w.RunUntil(() => Ui.GetUIByKe<FightReadyPanel>("fightReadyPanel") == null);

            RankListPanel rank = Open<RankListPanel>(w, Home.OnClickBtRank, "rankListPanel");
            // The rows run from the highest score down, with the player's row placed among the
            // cloud rows.
            Assert.Equal(new[] { "1. A 900", "2. 我 500", "3. B 100" }, rank.GetComponentsInChildren<Text>().Select(t => t.text));
            Assert.Equal("2", Data.GetRankByType(RankType.ENDLESS));
        }
    }
}
