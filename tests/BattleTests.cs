using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
    static PlayerData Data => PlayerData.GetInstance();
    static BattleData Battle => BattleData.GetInstance();
    static BattleUITxt Ui => Object.FindObjectOfType<BattleUITxt>();
    static float HeroY => Battle.hero.transform.position.y;
    static HeroLife Life => Battle.hero.GetComponent<HeroLife>();

    /// <summary>
    /// For each level below the target, it sets the clicked point and calls UpdateCurPointId, so
    /// level 3 runs this with i = 1 and 2. It then opens level select, waits one second, clicks the
    /// button "point_" + level and starts from the fight-ready panel. It returns once the "test"
    /// scene has a hero and the meter has started, so callers begin in a running battle.
    /// </summary>
    internal static void StartLevel(World w, int level = 1)
    {
        w.ReachMain();
        for (int i = 1; i < level; i++)
        {
            Data.m_curClickPointName = i;
            Data.UpdateCurPointId();
        }
        BaseSingleSceneSingleton<Main>.GetInstance().OnClickBtLevel();
        w.RunUntil(() => Host.SceneName == "SelectLevel");
        Host.Run(1);
        GameObject.Find("point_" + level).GetComponent<Button>().OnPointerClick(null);
        BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<FightReadyPanel>("fightReadyPanel").OnClickBtGameStart();
        w.RunUntil(() => Host.SceneName == "test" && Battle.hero != null && Battle.meter > 0);
    }

    /// <summary>
    /// The difference is not bounded below, so a monster level with or under the hero also counts:
    /// with the hero at y 0, a monster at y 1.8 is in reach of 2 and one at y -3 is too.
    /// </summary>
    static bool MonsterInReach(float reach) => Battle.hero != null && PoolRoot.GetInstance().m_monsterList.Any(m => m.transform.position.y - HeroY <= reach);

    /// <summary>
    /// Both queued actions run in the same BeginFrame, so the next frame sees the button down and
    /// up at once and not held.
    /// </summary>
    static void TapScreen()
    {
        Input.PressMouse(Vector3.zero);
        Input.ReleaseMouse();
    }

    /// <summary>Takes the free gold and diamonds once they have popped up (and stopped the game).</summary>
    static void TakeFreeOffers()
    {
        // The pop-ups are only taken once the game is stopped (timeScale 0), which is how the test
        // tells that they are open.
        if (Time.timeScale != 0)
        {
            return;
        }
        foreach (RewardGold gold in Object.FindObjectsOfType<RewardGold>()) gold.OnclickBuy();
        foreach (RewardDia dia in Object.FindObjectsOfType<RewardDia>()) dia.OnclickBuy();
    }

    /// <summary>Taps whenever a monster is in reach and takes the free pop-ups.</summary>
    internal static void Play()
    {
        if (MonsterInReach(2f))
        {
            TapScreen();
        }
        TakeFreeOffers();
    }

    [Fact]
    public void TapsKillTheMonstersInReachAndAMonsterMetUnhurtTakesALife()
    {
        using (var w = new World())
        {
            StartLevel(w);
            Assert.Equal("bgGame", BGMPlayer.GetAudioSource().clip.name);
            // Tapping while a monster is within 2.5 should kill exactly one, worth 10 points.
            w.RunUntil(() => MonsterInReach(2.5f) && !Battle.StartNoOption);
            int monsters = PoolRoot.GetInstance().m_monsterList.Count;
            TapScreen();
            Host.Run(0.1f);
            Assert.Equal(10, Battle.GetTotalScore());
            Assert.Equal(monsters - 1, PoolRoot.GetInstance().m_monsterList.Count);

            // A tap on a button is no attack.
            w.RunUntil(() => MonsterInReach(2.5f));
            // The true flag marks the press as landing on UI, so the score must stay at 10.
            Input.PressMouse(Vector3.zero, true);
            Input.ReleaseMouse();
            Host.Run(0.1f);
            Assert.Equal(10, Battle.GetTotalScore());
            // The monster left alone then reaches the hero, and one of the three lives and its
            // icon go.
            w.RunUntil(() => Life.HeroCurLife == 2);
            Assert.Equal(2, Object.FindObjectOfType<LifeManager>().lifeGroup.Count(h => h.activeSelf));
            Assert.Equal(10, Battle.GetTotalScore());
            Assert.True(Battle.coin > 0);
        }
    }

    [Fact]
    public void RushShieldAndSuperSpendDiamondsAndTooFewOpenTheQuickBuy()
    {
        using (var w = new World())
        {
            StartLevel(w);
            HeroMove move = Battle.hero.GetComponent<HeroMove>();
            // Rush, shield and super are bought in turn, and 75 diamonds are expected to be left
            // afterwards.
            Ui.OnClickRush();
            Host.Frame();
            Assert.True(move.IsRush);
            Ui.OnClickShield();
            Ui.onClickBig();
            Host.Frame();
            Assert.True(move.IsSuper);
            Assert.Equal(75, Data.m_diamond);
            // Monsters met in these states die, two close ones a combo.
            w.RunUntil(() => Ui.Combo.transform.parent.gameObject.activeSelf, 5);
            Assert.Equal("2", Ui.Combo.text);
            Assert.Equal(3, Life.HeroCurLife);

            // With only 4 diamonds the shield is not bought; the quick-buy box opens instead and
            // the balance is untouched.
            Data.m_diamond = 4;
            Ui.OnClickShield();
            FastBuyBox box = BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<FastBuyBox>("diamondBuyBox");
            Assert.NotNull(box);
            Assert.Equal(4, Data.m_diamond);
            // The quick buy holds the run until it closes.
            Host.Run(1);
            // The meter is read after a second and must not move in the next second while the box
            // is open.
            float meter = Battle.meter;
            Host.Run(1);
            Assert.Equal(meter, Battle.meter);
            box.OnClickBtClose();
            w.RunUntil(() => Battle.meter > meter, 2);
        }
    }

    [Fact]
    public void PauseHoldsTheRunAndResumeCountsDownFirst()
    {
        using (var w = new World())
        {
            StartLevel(w);
            Object.FindObjectOfType<BattleManager>().PauseGameWithoutParam();
            Host.Run(1);
            Assert.True(Ui.PauseLayer.activeSelf);
            float meter = Battle.meter;
            Host.Run(1);
            Assert.Equal(meter, Battle.meter);

            // Two seconds into the countdown the counter still shows and the meter is frozen; only
            // after it ends does the run resume and the counter hide.
            Ui.ShowCountDown();
            Host.Run(2);
            Assert.True(Ui.CounterLayer.activeSelf);
            Assert.Equal(meter, Battle.meter);
            w.RunUntil(() => Battle.meter > meter, 2);
            Assert.False(Ui.CounterLayer.activeSelf);

            // A pause and resume give back the stop of the gold pop-up that is still open.
            w.RunUntil(() => Ui.RewardGood.activeSelf && Time.timeScale == 0, 30, () => { if (MonsterInReach(2f)) TapScreen(); });
            // After pause and countdown the run must stay stopped, because the gold pop-up is
            // still open; buying it lets the meter move again.
            Object.FindObjectOfType<BattleManager>().PauseGameWithoutParam();
            Host.Run(1);
            Ui.ShowCountDown();
            Host.Run(4);
            meter = Battle.meter;
            Host.Run(1);
            Assert.Equal(meter, Battle.meter);
            Ui.RewardGood.GetComponent<RewardGold>().OnclickBuy();
            w.RunUntil(() => Battle.meter > meter, 2);
        }
    }

    [Fact]
    public void AtNoLivesTheReviveIsFreeOnceThenAStoredChanceThenBillingAndTheCountdownEndsOnLose()
    {
        using (var w = new World())
        {
            StartLevel(w);
            RevivePanel revive = Ui.ReviveLayer.GetComponent<RevivePanel>();
            // With no taps the hero loses every life; the first revive is free and gives back all
            // three lives.
            w.RunUntil(() => Ui.ReviveLayer.activeSelf);
            Assert.True(Life.IsDie);
            revive.OnClickRevive();
            w.RunUntil(() => !Life.IsDie, 5);
            Assert.Equal(3, Life.HeroCurLife);

            // A stored revive chance makes the second button show, and using it spends the chance.
            Data.m_reviveTimes = 1;
            w.RunUntil(() => Ui.ReviveLayer.activeSelf, 30, TakeFreeOffers);
            Host.Frame();
            Assert.True(revive.btnRevive2.activeSelf);
            revive.OnClickReviveWithChance();
            Assert.Equal(0, Data.m_reviveTimes);
            w.RunUntil(() => !Life.IsDie, 5);

            // With the free revive and the chance both used, the plain revive button is expected
            // to leave the hero dead and the panel open. The game is not stopped, and the
            // countdown then leads to Lose.
            w.RunUntil(() => Ui.ReviveLayer.activeSelf, 60, TakeFreeOffers);
            Host.Run(0.2f);
            Assert.True(revive.btnRevive1.activeSelf);
            revive.OnClickRevive();
            Host.Run(1);
            Assert.True(Ui.ReviveLayer.activeSelf);
            Assert.True(Life.IsDie);
            Assert.Equal(1f, Time.timeScale);

            w.RunUntil(() => Host.SceneName == "Lose", 10);
            Host.Run(1);
            // Playing again from Lose brings back the fight-ready panel for level 1.
            BaseSingleSceneSingleton<Lose>.GetInstance().OnClickAgain();
            w.RunUntil(() => BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<FightReadyPanel>("fightReadyPanel") != null, 10);
            Assert.Equal(1, Data.m_curClickPointName);
        }
    }

    [Fact]
    public void TheLevelsEndLeadsThroughTheWinSceneToTheNextLevelAndTheFreeGoldAndDiamondsAreGranted()
    {
        string save;
        using (var w = new World())
        {
            // The save is taken before the run, and the second World opens it to show that the
            // level-1 pass has been stored.
            save = w.Save;
            StartLevel(w);
            w.RunUntil(() => Host.SceneName == "Win", 90, Play);
            Host.Run(1);
            Assert.True(DataMgr.GetInstance().m_dbPointLib.IsPassLevelByName(1));
            Assert.Equal(910002, Data.GetDataInt("curLevelPoint"));
            Win win = BaseSingleSceneSingleton<Win>.GetInstance();
            // The coins expected are the starting 1000, plus 20, plus the coins shown on the Win
            // screen; the diamonds must come to 102 and the meter text to "310".
            Assert.Equal(1000 + 20 + int.Parse(win.m_tfCoin.text), Data.m_coin);
            Assert.Equal(102, Data.m_diamond);
            Assert.Equal("310", win.m_tfMeter.text);

            win.OnClickNext();
            w.RunUntil(() => BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<FightReadyPanel>("fightReadyPanel") != null, 10);
            Assert.Equal(2, Data.m_curClickPointName);
        }
        using (var w = new World(save))
        {
            w.ReachMain();
            Assert.True(DataMgr.GetInstance().m_dbPointLib.IsPassLevelByName(1));
        }
    }

    [Fact]
    public void ALevel3GiftRollShowsTheLevelsGiftOnceWithTheFirstSignInAndItsCloseEndsOnTheWin()
    {
        using (var w = new World())
        {
            StartLevel(w, 3);
            // The end roll falls on the gift.
            MapRoot.Instance.LevelNoneWeight = 0;
            w.RunUntil(() => Ui.singleReward3.activeSelf, 90, Play);
            Host.Run(1);
            // The sign-in and announcement panels that come with the gift are closed first, and
            // closing the gift then leads on to Win.
            BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<SignedWeeklyPanel>("signWeeklyPanel").OnClickBtSure();
            Host.Run(1);
            BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<AnnouncementPanel>("announcementPanel").OnClickBtClose();
            Ui.singleReward3.GetComponent<EndBuyPop>().OnclickClose();
            w.RunUntil(() => Host.SceneName == "Win", 10);
        }
    }

    [Fact]
    public void WithGiftsOnTheBattleOffersPauseUntilClosedAndTheEndOffersHandOnToTheWin()
    {
        using (var w = new World())
        {
            // The SDK's giftClose is set to the string "false", so the battle offers appear in
            // this level-3 run.
            SDKManager.GetSDKManager().giftClose = "false";
            StartLevel(w, 3);
            MidReward begin = Ui.beginReward.GetComponent<MidReward>();
            // The beginning offer stops the game; buying it sends BATTLE_BEGIN_REWARD_OVER once
            // and sets timeScale back to 1.
            w.RunUntil(() => Time.timeScale == 0, 2);
            Assert.True(Ui.beginReward.activeSelf);
            int over = 0;
            MSGCenter.GetInstance().Register("BATTLE_BEGIN_REWARD_OVER", data => over++);
            begin.OnclickBuy();
            Host.Run(1);
            // Billing answers unpaid: the offer goes, ends as its close does, and the game goes on.
            Assert.False(Ui.beginReward.activeSelf);
            Assert.Equal(1, over);
            Assert.Equal(1f, Time.timeScale);

            // Each offer is closed once, a frame after it shows; the order they came in is kept.
            var shown = new System.Collections.Generic.List<PopPanelBase>();
            var closed = new System.Collections.Generic.List<PopPanelBase>();
            w.RunUntil(() => Host.SceneName == "Win", 120, () =>
            {
                Play();
                foreach (PopPanelBase pop in Object.FindObjectsOfType<PopPanelBase>().Where(p => !(p is RewardGold) && !(p is RewardDia) && !closed.Contains(p)))
                {
                    if (!shown.Contains(pop))
                    {
                        shown.Add(pop);
                    }
                    else
                    {
                        closed.Add(pop);
                        pop.GetType().GetMethod("OnclickClose").Invoke(pop, null);
                    }
                }
            });
            // The level's gift (EndBuyPop) comes when the end roll gives it, else the other gifts (EndBuyReward).
            Assert.Equal(new[] { "MidReward", "SingleReward2" }, closed.Take(2).Select(p => p.GetType().Name));
            Assert.Contains(closed[2].GetType().Name, new[] { "EndBuyPop", "EndBuyReward" });
        }
    }
}
