/*
 * Drives the hero screen through its click handlers and simulated input, then checks hero levels,
 * stars, unlocks, purchases and the panels they open against the game's data singletons. Each test
 * builds a fresh World, reaches the home scene and enters the hero screen through Enter. Some
 * tests read the save first and rebuild a second World from it to check what was kept. Drag moves
 * the carousel one hero per call, and the tests rely on the order 100001, 100003, 100004, 100005,
 * 100006: a negative dx steps forward through that order and a positive one steps back.
 */
using UnityEngine;
using Xunit;

public class HeroInfoTests
{
    /// <summary>
    /// Needs the home scene to be loaded, since it clicks through Main's singleton. The HeroInfo it
    /// returns belongs to the hero scene and is only usable while that scene stays loaded.
    /// </summary>
    static HeroInfo Enter(World w)
    {
        BaseSingleSceneSingleton<Main>.GetInstance().OnClickHeroItem();
        w.RunUntil(() => Host.SceneName == "HeroInfo");
        Host.Run(1);
        return BaseSingleSceneSingleton<HeroInfo>.GetInstance();
    }

    /// <summary>
    /// Simulates one horizontal swipe from the origin: a press, one frame so the press is seen,
    /// then a move by dx and a release in the same step, and one frame for the release. In these
    /// tests a swipe of 300 either way moves the carousel exactly one hero.
    /// </summary>
    static void Drag(float dx)
    {
        Input.PressMouse(Vector3.zero);
        Host.Frame();
        Input.MoveMouse(new Vector3(dx, 0, 0));
        Input.ReleaseMouse();
        Host.Frame();
    }

    static UIMgr Ui => BaseAllSceneSingleton<UIMgr>.GetInstance();
    /// <summary>
    /// Hero returns the hero's database record. It is null for a hero that is not owned, as the
    /// failed diamond buy of 100005 shows.
    /// </summary>
    static DBSingleHero Hero(int id) => BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.GetInfoByHeroId(id);
    static int Material(int id) => BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbMaterialLib.GetInfoById(id).m_num;

    /// <summary>
    /// Sends one back-key press and release, then runs one more step so whatever handles the key
    /// has closed before the next assertion.
    /// </summary>
    static void Back()
    {
        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        Input.ReleaseKey(KeyCode.Escape);
        Host.Run(1);
    }

    [Fact]
    public void LevelUpSellsTheMissingMaterialsForDiamondsThenRaisesTheLevelByOneAndKeepsIt()
    {
        string save;
        using (var w = new World())
        {
            // The save is read before anything runs. The second World below is built from it and
            // still sees the level this one reached.
            save = w.Save;
            w.ReachMain();
            HeroInfo h = Enter(w);
            Assert.Equal(100001, h.m_curItem.m_heroInfo.m_id);
            // At level 1, hero 100001 lacks two pieces of material 400001, so the level-up opens
            // the shortfall tip and leaves the level unchanged.
            h.OnClickLevelUp();
            UnEnoughTipPanel tip = Ui.GetUIByKe<UnEnoughTipPanel>("unEnoughTipPanel");
            Assert.Equal("角色升级还需要: 2个铜块", tip.m_tfTop.text);
            Assert.Equal("x4", tip.m_tfCost.text);
            Assert.Equal(1, Hero(100001).m_heroLevel);

            // Buying the missing pieces costs the tip's 4 diamonds: 100 becomes 96, the material
            // count becomes 2, and the level bar switches to enough.
            tip.OnClickBtBuy();
            Assert.Equal(96, PlayerData.GetInstance().m_diamond);
            Assert.Equal(2, Material(400001));
            Assert.True(h.m_bar.m_isEnough);

            // With the materials in hand, the level-up spends both pieces and some coins and
            // raises the level from 1 to 2. The level text shows the one-star cap of 3, and the
            // next cost shown is 200.
            h.OnClickLevelUp();
            Assert.Equal(2, Hero(100001).m_heroLevel);
            Assert.Equal(900, PlayerData.GetInstance().m_coin);
            Assert.Equal(0, Material(400001));
            Assert.Equal("LV.2/3", h.m_heroScroll.m_tfLevel.text);
            Assert.Equal("200", h.m_tfCost.text);
        }
        using (var w = new World(save))
        {
            w.ReachMain();
            Assert.Equal("LV.2/3", Enter(w).m_heroScroll.m_tfLevel.text);
        }
    }

    [Fact]
    public void TheLevelsAndStarsOfAHeroUnlockOtherHeroesWhichCanThenBeBoughtForCoins()
    {
        using (var w = new World())
        {
            w.ReachMain();
            // Forces hero 100001 to level 1 and adds two each of materials 400001 and 400002, so
            // the level-up and the star-up below have what they need.
            Hero(100001).m_heroLevel = 1;
            PlayerData.GetInstance().AddMaterialToDB(400001, 2);
            PlayerData.GetInstance().AddMaterialToDB(400002, 2);
            HeroInfo h = Enter(w);
            Assert.False(PlayerData.GetInstance().IsHeroUnlock(100005));
            h.OnClickLevelUp();
            Assert.True(PlayerData.GetInstance().IsHeroUnlock(100005));

            // Level 3 is the cap of one star: the star-up replaces the level-up.
            Assert.False(h.m_btList[0].activeSelf);
            Assert.True(h.m_btList[1].activeSelf);
            Assert.False(PlayerData.GetInstance().IsHeroUnlock(100006));
            // The star-up moves the level past the old cap, to 4 with one star bought and two
            // stars shown. The cap goes from 3 to 6, so each star adds 3 to the cap. The star-up
            // also unlocks 100006 and leaves 500 coins.
            h.OnClickBtJinHua();
            Assert.Equal(4, Hero(100001).m_heroLevel);
            Assert.Equal(1, Hero(100001).m_upStarNum);
            Assert.Equal(2, h.m_heroScroll.m_starPos.m_starList.FindAll(s => s.gameObject.activeSelf).Count);
            Assert.Equal("LV.4/6", h.m_heroScroll.m_tfLevel.text);
            Assert.True(PlayerData.GetInstance().IsHeroUnlock(100006));
            Assert.Equal(500, PlayerData.GetInstance().m_coin);

            // Three left swipes go from 100001 to 100005, which is unlocked but not owned, so its
            // coin buy button is active.
            Drag(-300);
            Drag(-300);
            Drag(-300);
            Assert.Equal(100005, h.m_curItem.m_heroInfo.m_id);
            Assert.True(h.m_btUnlockBuy.gameObject.activeInHierarchy);
            // The coin buy costs 300 (500 becomes 200), adds the hero at level 1, makes it the
            // fighting hero and opens the hero-get panel, which the back key then closes.
            h.OnClickBtUnlockBuy();
            Assert.Equal(200, PlayerData.GetInstance().m_coin);
            Assert.Equal(1, Hero(100005).m_heroLevel);
            Assert.Equal(100005, PlayerData.GetInstance().m_curFightingHeroId);
            Assert.NotNull(Ui.GetUIByKe<HeroGetPanel>("heroGetPanel"));
            Assert.True(h.m_ctHaveHero.activeSelf);
            Back();
            Assert.Null(Ui.GetUIByKe<HeroGetPanel>("heroGetPanel"));
        }
    }

    [Fact]
    public void BuyingAHeroForDiamondsGrantsItAtItsCapAndTooFewCoinsOrDiamondsOpenTheQuickBuy()
    {
        using (var w = new World())
        {
            w.ReachMain();
            // Setting the fighting hero before entering opens the screen on the locked hero
            // 100006, where only the diamond price of 60 is offered.
            PlayerData.GetInstance().m_curFightingHeroId = 100006;
            HeroInfo h = Enter(w);
            Assert.Equal(100006, h.m_curItem.m_heroInfo.m_id);
            Assert.True(h.m_btUnlockDisable.gameObject.activeInHierarchy);
            Assert.Equal("60", h.m_tfLockCost.text);
            // Paying 60 of the 100 diamonds leaves 40 and grants the hero at level 9 with two
            // stars, its top cap, so the max note shows.
            h.OnClickBtLockBuy();
            Assert.Equal(40, PlayerData.GetInstance().m_diamond);
            Assert.Equal(9, Hero(100006).m_heroLevel);
            Assert.Equal(2, Hero(100006).m_upStarNum);
            Assert.True(h.m_goDesMax.activeSelf);
            Ui.GetUIByKe<HeroGetPanel>("heroGetPanel").OnClickBtClose();

            // One right swipe reaches 100005, priced at 80 diamonds. With only 40 left, the buy
            // adds no hero record and opens the diamond quick buy instead.
            Drag(300);
            Assert.Equal("80", h.m_tfLockCost.text);
            h.OnClickBtLockBuy();
            Assert.Null(Hero(100005));
            Assert.NotNull(Ui.GetUIByKe<FastBuyBox>("diamondBuyBox"));
            Back();

            // Three more right swipes reach 100001. With coins set to 50, the level-up is short of
            // coins, keeps level 1 and opens the coin quick buy.
            Drag(300);
            Drag(300);
            Drag(300);
            PlayerData.GetInstance().m_coin = 50;
            h.OnClickLevelUp();
            Assert.Equal(1, Hero(100001).m_heroLevel);
            Assert.NotNull(Ui.GetUIByKe<FastBuyBox>("fastBuyBox"));
        }
    }

    [Fact]
    public void ABuyWithNoHeroUnlockedByStarsInTheTableShowsTheBoughtHero()
    {
        using (var w = new World())
        {
            w.ReachMain();
            // Switching 100006 to a level unlock leaves no hero in the config table that unlocks
            // by stars, which is the case this test covers.
            ConfigMgr.GetInstance().m_configParse.libHeroInfo.GetInfoByID(100006).m_unlockType = HeroUnlockType.unlock_level;
            PlayerData.GetInstance().SetHeroIsUnlock(100005, true);
            PlayerData.GetInstance().m_curFightingHeroId = 100005;
            HeroInfo h = Enter(w);
            Assert.False(h.m_ctHaveHero.activeSelf);
            // The coin buy takes 300, and the screen switches to the owned view of the bought hero
            // at level 1 of cap 3.
            h.OnClickBtUnlockBuy();
            Assert.Equal(700, PlayerData.GetInstance().m_coin);
            Assert.True(h.m_ctHaveHero.activeSelf);
            Assert.Equal("LV.1/3", h.m_heroScroll.m_tfLevel.text);
        }
    }

    [Fact]
    public void AHeroBoughtAtItsCapUnlocksTheHeroCalledForByItsStars()
    {
        using (var w = new World())
        {
            w.ReachMain();
            // Hero 100005 is still locked, so the diamond buy grants it at its cap of level 9, and
            // that star count unlocks 100006.
            PlayerData.GetInstance().m_curFightingHeroId = 100005;
            HeroInfo h = Enter(w);
            Assert.False(PlayerData.GetInstance().IsHeroUnlock(100006));
            h.OnClickBtLockBuy();
            Assert.Equal(9, Hero(100005).m_heroLevel);
            Assert.True(PlayerData.GetInstance().IsHeroUnlock(100006));
        }
    }

    [Fact]
    public void TheInfoPanelClosesByATapOutsideAndTheCallButtonsOpenTheGiftOrTheCallPanel()
    {
        using (var w = new World())
        {
            w.ReachMain();
            // On the home screen a locked hero's card shows its call button; an owned one's doesn't.
            HeroItem[] cards = Object.FindObjectsOfType<HeroItem>();
            Assert.True(System.Array.Find(cards, c => c.m_heroInfo.m_id == 100005).m_goCall.activeSelf);
            Assert.False(System.Array.Find(cards, c => c.m_heroInfo.m_id == 100001).m_goCall.activeSelf);
            HeroInfo h = Enter(w);
            // While the info panel is open the carousel can't scroll. A tap on the panel's mask
            // closes it after one frame.
            h.OnClickBtInfo();
            HeroInfoPanel info = Ui.GetUIByKe<HeroInfoPanel>("heroInfoPanel");
            Assert.Equal("坚韧", info.m_tfTalentName.text);
            Assert.False(PlayerData.GetInstance().m_canScroll);
            info.m_goMask.GetComponent<ScreenMask>().OnClickMask();
            Host.Frame();
            Assert.Null(Ui.GetUIByKe<HeroInfoPanel>("heroInfoPanel"));

            // Hero 100003's call opens one gift box, which the back key closes.
            Drag(-300);
            Assert.Equal(100003, h.m_curItem.m_heroInfo.m_id);
            h.OnClickBtCall();
            Assert.Equal(5, Assert.Single(Object.FindObjectsOfType<GiftBox>()).m_info.m_id);
            Back();
            Assert.Empty(Object.FindObjectsOfType<GiftBox>());

            // Hero 100004's call opens gift box 6, which is closed this time by its own close
            // button rather than by the back key.
            Drag(-300);
            Assert.Equal(100004, h.m_curItem.m_heroInfo.m_id);
            h.OnClickBtCall();
            Assert.Equal(6, Ui.GetUIByKe<GiftBox>("giftBox").m_info.m_id);
            Ui.GetUIByKe<GiftBox>("giftBox").OnClickBtClose();
            Host.Run(1);

            Drag(-300);
            // On 100005 the call is clicked on the carousel card itself, and it opens the call
            // panel with the unlock condition instead of a gift.
            h.m_curItem.OnClickBtCall();
            Assert.Equal("任一英雄达到3级解锁", Ui.GetUIByKe<HeroCallPanel>("heroCallPanel").m_tfDes.text);
            Back();
            Assert.Null(Ui.GetUIByKe<HeroCallPanel>("heroCallPanel"));
            // A second back with no panel open leaves the hero screen for the home scene, within
            // the limit of 5 given to RunUntil.
            Back();
            w.RunUntil(() => Host.SceneName == "Main", 5);
        }
    }

    [Fact]
    public void BackReturnsToTheMapOnlyWithAnOwnedFightingHero()
    {
        using (var w = new World())
        {
            w.ReachMain();
            // Entering through the level map makes back return there instead of to the home scene.
            BaseSingleSceneSingleton<Main>.GetInstance().OnClickBtLevel();
            w.RunUntil(() => Host.SceneName == "SelectLevel");
            BaseSingleSceneSingleton<SelectLevel>.GetInstance().OnClickBtHero();
            w.RunUntil(() => Host.SceneName == "HeroInfo");
            Host.Run(1);
            HeroInfo h = BaseSingleSceneSingleton<HeroInfo>.GetInstance();
            // One left swipe selects 100003, which is not owned. Back then shows a message box,
            // and two run steps later the scene is unchanged.
            Drag(-300);
            h.OnClickBtBack();
            Assert.NotNull(Ui.GetUIByKe<MsgBox>("msgBox"));
            Host.Run(2);
            Assert.Equal("HeroInfo", Host.SceneName);

            // After the box is confirmed and the carousel returns to the owned 100001, back loads
            // the level map.
            Ui.GetUIByKe<MsgBox>("msgBox").OnClickBtSure();
            Drag(300);
            h.OnClickBtBack();
            w.RunUntil(() => Host.SceneName == "SelectLevel");
        }
    }
}
