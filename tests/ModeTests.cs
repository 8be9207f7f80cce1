/*
 * Drives the endless, boss, limit and power modes end to end, checking what each run saves in
 * PlayerData and shows on its end scene. Every test reaches Main and enters a mode through Main or
 * a lobby scene and the ready panel. It then waits for InBattle and lets Play tap and take free
 * offers until the mode's end scene loads. The static properties only read shared singletons, so
 * each test works inside its own World's using block.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ModeTests
{
    static PlayerData Data => PlayerData.GetInstance();
    static BattleData Battle => BattleData.GetInstance();
    static UIMgr Ui => BaseAllSceneSingleton<UIMgr>.GetInstance();

    /// <summary>
    /// A battle counts as running only in the "test" scene, with a hero present and a meter above
    /// 0, so a meter of 0 keeps it false.
    /// </summary>
    static bool InBattle => Host.SceneName == "test" && Battle.hero != null && Battle.meter > 0;

    /// <summary>Taps (once a second, as a player would) when a monster or the boss is in reach, and takes the free pop-ups once shown.</summary>
    static void Play()
    {
        // With no hero, Play returns before TakeFreeOffers, so no offers are taken either.
        if (Battle.hero == null)
        {
            return;
        }
        float y = Battle.hero.transform.position.y;
        // && binds tighter than ||, so the boss is checked for null before IsFighting is read. The
        // difference has no lower bound: with the hero at y 10, monsters at y 11.5 (1.5) and y 4
        // (-6) both count, but one at y 12.5 (2.5) does not.
        bool target = PoolRoot.GetInstance().m_monsterList.Any(m => m.transform.position.y - y <= 2f) || Battle.boss != null && Battle.boss.IsFighting;
        // Taps only on frames that are multiples of 30: frames 30, 60 and 90 tap, but frame 31
        // does not, even with a target in reach.
        if (target && Time.frameCount % 30 == 0)
        {
            Input.PressMouse(Vector3.zero);
            Input.ReleaseMouse();
        }
        TakeFreeOffers();
    }

    static void TakeFreeOffers()
    {
        // Offers are bought only while the time scale is 0; at any other time nothing is clicked.
        if (Time.timeScale == 0)
        {
            foreach (RewardGold gold in Object.FindObjectsOfType<RewardGold>()) gold.OnclickBuy();
            foreach (RewardDia dia in Object.FindObjectsOfType<RewardDia>()) dia.OnclickBuy();
        }
    }

    static void EnterLobby(World w, string scene)
    {
        // The unlock flags are written after Main is reached and before the lobby loads, and one
        // more Host.Run(1) follows the scene-name wait before callers use the lobby's singleton.
        w.ReachMain();
        Data.SetData("unlockForBoss", 1);
        Data.SetData("unlockForLimit", 1);
        SceneMgr.GetInstance().LoadScene(scene);
        w.RunUntil(() => Host.SceneName == scene);
        Host.Run(1);
    }

    [Fact]
    public void EndlessFeversAndSpeedsUpAndADeathEndsOnEndEndlessWhoseRecordsTheReadyPanelShows()
    {
        using (var w = new World())
        {
            w.ReachMain();
            BaseSingleSceneSingleton<Main>.GetInstance().OnClickBtEndless();
            w.RunUntil(() => Ui.GetUIByKe<FightReadyPanel>("fightReadyPanel") != null);
            Ui.GetUIByKe<FightReadyPanel>("fightReadyPanel").OnClickBtGameStart();
            w.RunUntil(() => InBattle);
            // Every map of the run is found, the special endless maps too.
            Assert.Equal(MapDataParser.Instance.maps.Count, MapDataParser.Instance.m_mapDataList.Count);
            // Fever, and then a run speed above 100, must each come within its bound while Play
            // keeps tapping.
            w.RunUntil(() => Battle.IsInFever, 30, Play);
            w.RunUntil(() => Battle.hero.RunSpeed > 100, 60, Play);

            // From here on only free offers are taken, with no taps, until the run ends on
            // EndEndless.
            w.RunUntil(() => Host.SceneName == "EndEndless", 60, TakeFreeOffers);
            Host.Run(1);
            Assert.True(Data.m_bestScoreEndless > 0);
            // Both sides are cut to int, so a meter of 1234.7 must match a saved best distance of
            // 1234.x.
            Assert.Equal((int)Battle.meter, (int)Data.m_bestDisEndless);
            EndEndless end = BaseSingleSceneSingleton<EndEndless>.GetInstance();
            Assert.Equal(Data.m_bestScoreEndless.ToString(), end.jiesuan4.text);
            // NextLevel leads back to the ready panel, which must show the same saved best score.
            end.NextLevel();
            w.RunUntil(() => Ui.GetUIByKe<FightReadyPanel>("fightReadyPanel") != null);
            Assert.Equal(Data.m_bestScoreEndless.ToString(), Ui.GetUIByKe<FightReadyPanel>("fightReadyPanel").m_tfBestScore.text);
        }
    }

    [Fact]
    public void TheBossKeepsItsBloodFromFightToFightAndItsDeathGivesItsWeapons()
    {
        using (var w = new World())
        {
            EnterLobby(w, "BattleBoss");
            BaseSingleSceneSingleton<BattleBoss>.GetInstance().OnClickBtFight();
            Ui.GetUIByKe<FightReadyPanel>("fightReadyPanel").OnClickBtGameStart();
            w.RunUntil(() => InBattle);
            // A fresh boss starts with 10000 blood in total.
            Assert.Equal(10000f, Data.m_battleBossTotalBlood);
            w.RunUntil(() => Host.SceneName == "EndBoss", 60, Play);
            Host.Run(1);
            float blood = Data.m_battleBossCurBlood;
            // The first fight must wound the boss without killing it, and no weapon is granted
            // yet.
            Assert.True(blood > 0 && blood < 10000);
            Assert.Equal(((int)Battle.damg).ToString(), BaseSingleSceneSingleton<EndBoss>.GetInstance().jiesuan1.text);
            Assert.Null(DataMgr.GetInstance().m_dbWeaponLib.GetLaseInfo());

            BaseSingleSceneSingleton<EndBoss>.GetInstance().NextLevel();
            w.RunUntil(() => Ui.GetUIByKe<FightReadyPanel>("fightReadyPanel") != null);
            // Lowering the kept blood to 400 before the second start lets Play finish the boss
            // within the bound.
            Data.m_battleBossCurBlood = 400;
            Ui.GetUIByKe<FightReadyPanel>("fightReadyPanel").OnClickBtGameStart();
            w.RunUntil(() => Host.SceneName == "EndBoss", 60, Play);
            Assert.Equal(0f, Data.m_battleBossCurBlood);
            // The kill brings the blood to 0, puts weapon 300001 last in the library and records
            // it as the only reward after the boss.
            Assert.Equal(300001, DataMgr.GetInstance().m_dbWeaponLib.GetLaseInfo().m_weaponId);
            Assert.Equal(new[] { 300001 }, Data.m_rewardIdListAfterBoss);
            // The next fight brings the boss back whole.
            Data.SetTempBossData();
            Assert.Equal(10000f, Data.m_battleBossCurBlood);
        }
    }

    [Fact]
    public void TheLimitRunEndsWithItsTimeAndKeepsTheMaterialsTaken()
    {
        using (var w = new World())
        {
            EnterLobby(w, "BattleLimit");
            BaseSingleSceneSingleton<BattleLimit>.GetInstance().OnClickBtFight();
            Ui.GetUIByKe<FightReadyPanel>("fightReadyPanel").OnClickBtGameStart();
            w.RunUntil(() => InBattle);
            Assert.Equal(BattleModel.BATTLE_LIMIT, Data.m_curBattleModel);
            w.RunUntil(() => Host.SceneName == "EndLimite", 60, Play);
            Host.Run(1);
            // taken counts every pickup, duplicates too, while held sums each distinct id's
            // library count once. For pickups [a, a, b] with counts 2 and 1, both are 3; the two
            // match only if the library held none of these before the run.
            int taken = Battle.MaterialIDList.Count;
            Assert.True(taken > 0);
            int held = Battle.MaterialIDList.Distinct().Sum(id => DataMgr.GetInstance().m_dbMaterialLib.GetInfoById(id).m_num);
            Assert.Equal(taken, held);
            // The best limit score must equal the run's total with its ratio applied.
            Assert.Equal(Battle.GetTotalScoreWithRatio(), Data.m_bestScoreLimite);
            Assert.Equal(taken.ToString(), BaseSingleSceneSingleton<EndLimite>.GetInstance().jiesuan3.text);
        }
    }

    [Fact]
    public void ThePowerRunDrainsItsStaminaToEndPowerWhoseAgainReturnsToTheLobby()
    {
        using (var w = new World())
        {
            EnterLobby(w, "BattlePower");
            BaseSingleSceneSingleton<BattlePower>.GetInstance().OnClickBtStart();
            // Starting the power run takes stamina at once, leaving 25.
            Assert.Equal(25, Data.m_power);
            w.RunUntil(() => InBattle);
            Assert.Equal(BattleModel.BATTLE_POWER, Data.m_curBattleModel);
            w.RunUntil(() => Host.SceneName == "EndPower", 20, Play);
            Host.Run(1);
            int coins = Battle.GetTotalCoinWithRatio();
            Assert.True(coins > 0);
            // The coins earned, ratio included, are added to the 1000 held before the run.
            Assert.Equal(1000 + coins, Data.m_coin);
            BaseSingleSceneSingleton<EndPower>.GetInstance().NextLevel();
            w.RunUntil(() => Host.SceneName == "BattlePower");
            Host.Run(1);
            // Coming back from EndPower lands in the lobby with no ready panel opened for the
            // mode.
            Assert.False(Data.m_openReadyForModel);

            // With no stamina left, the start button opens the quick-buy box instead of a run.
            Data.m_power = 0;
            BaseSingleSceneSingleton<BattlePower>.GetInstance().OnClickBtStart();
            Assert.NotNull(Ui.GetUIByKe<FastBuyBox>("fastBuyBox"));
        }
    }
}
