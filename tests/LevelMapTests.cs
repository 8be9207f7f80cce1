/*
 * Covers the level map and the ready panel that opens before a battle: chapter paging, open and
 * locked levels, boosts, the recommended weapon, stamina and diamond shortfalls, the endless mode
 * and the automatic move after a win. Pass marks levels as won through PlayerData, EnterMap opens
 * the map from the home scene, and Point finds a level's button by its point_N object name. Ready
 * is looked up from UIMgr on every use, so it is null whenever the panel is closed. Persistence is
 * checked by rebuilding a World from the save taken at the start.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelMapTests
{
    static UIMgr Ui => BaseAllSceneSingleton<UIMgr>.GetInstance();
    static PlayerData Data => PlayerData.GetInstance();

    /// <summary>Records levels 1..passed as won, as the battle's win does.</summary>
    static void Pass(int passed)
    {
        for (int i = 1; i <= passed; i++)
        {
            Data.m_curClickPointName = i;
            Data.UpdateCurPointId();
        }
    }

    static SelectLevel EnterMap(World w)
    {
        BaseSingleSceneSingleton<Main>.GetInstance().OnClickBtLevel();
        w.RunUntil(() => Host.SceneName == "SelectLevel");
        Host.Run(1);
        return BaseSingleSceneSingleton<SelectLevel>.GetInstance();
    }

    /// <summary>
    /// GameObject.Find returns null when no active object has that name, so this throws for a level
    /// that isn't on the loaded map.
    /// </summary>
    static Button Point(int level) => GameObject.Find("point_" + level).GetComponent<Button>();

    /// <summary>
    /// Swipes vertically from the origin. A -300 swipe pages to the next chapter and +300 to the
    /// previous one.
    /// </summary>
    static void Drag(float dy)
    {
        Input.PressMouse(Vector3.zero);
        Host.Frame();
        Input.MoveMouse(new Vector3(0, dy, 0));
        Input.ReleaseMouse();
        Host.Frame();
    }

    static FightReadyPanel Ready => Ui.GetUIByKe<FightReadyPanel>("fightReadyPanel");

    [Fact]
    public void TheMapShowsPassedReachedAndLockedLevelsAndDragsMoveBetweenChapters()
    {
        using (var w = new World())
        {
            w.ReachMain();
            // With levels 1 and 2 passed, level 3 is the one to play: it is interactable, while
            // level 4 is not and is grayed by a material.
            Pass(2);
            SelectLevel map = EnterMap(w);
            // Level 3, the one to play, is in the second chapter.
            Assert.Equal("第二章", map.m_tfTitel.text);
            Assert.Equal("2 已通关", Point(2).GetComponent<Text>().text);
            Assert.True(Point(3).interactable);
            Assert.False(Point(4).interactable);
            Assert.NotNull(Point(4).GetComponent<Image>().material);

            Drag(-300);
            Assert.Equal("第三章", map.m_tfTitel.text);
            // On the third chapter the map index reads 3.
            Assert.Equal(3, map.m_curMapIndex);
            Drag(300);
            Drag(300);
            Assert.Equal("第一章", map.m_tfTitel.text);
            // The first chapter has none before it.
            Drag(300);
            Assert.Equal("第一章", map.m_tfTitel.text);

            // The first gift button opens gift 9. The map's guide skip sets the same step 115 as
            // the home screen's.
            map.OnClickBtGift1();
            Assert.Equal(9, Ui.GetUIByKe<GiftBox>("giftBox").m_info.m_id);
            Ui.GetUIByKe<GiftBox>("giftBox").OnClickBtClose();
            map.onClickJumpGuide();
            Assert.False(map.m_JumpGuideBt.activeSelf);
            Assert.Equal(115, GuideManager.GetInstance().GetCurStep());

            // Clicking the locked level 4 opens no ready panel.
            Point(4).OnPointerClick(null);
            Host.Run(1);
            Assert.Null(Ready);
            map.OnClickBtWeapon();
            w.RunUntil(() => Host.SceneName == "WeaponSelect");
        }
    }

    [Fact]
    public void AReachedLevelOpensTheReadyPanelWhereBoostsAreBoughtOnceAndStartLoadsTheLevelBattle()
    {
        string save;
        using (var w = new World())
        {
            save = w.Save;
            w.ReachMain();
            EnterMap(w);
            Point(1).OnPointerClick(null);
            // Level 1's panel shows the recommended weapon with its level and cap, a price of 30
            // diamonds and a stamina cost of 5.
            Assert.Equal("烈焰之刃 LV.3/5", Ready.m_tfName.text);
            Assert.Equal("30", Ready.m_tfPrice.text);
            Assert.Equal("5", Ready.m_tfPower.text);
            ReadyBar coinBoost = GameObject.Find("itemBar_0").GetComponent<ReadyBar>();
            Assert.Equal("冲刺", coinBoost.m_tfName.text);
            // The bar is clicked twice. Coins end at 800, the bar shows bought, and tool 500004 is
            // held.
            coinBoost.OnClickBtBuy();
            coinBoost.OnClickBtBuy();
            Assert.Equal(800, Data.m_coin);
            Assert.True(coinBoost.m_goBought.activeSelf);
            Assert.Contains(500004, Data.m_toolIdList);

            // Starting takes the 5 stamina, leaving 25, and loads the battle scene in level mode
            // for level 1.
            Ready.OnClickBtGameStart();
            Assert.Equal(25, Data.m_power);
            w.RunUntil(() => Host.SceneName == "test");
            Assert.Equal(BattleModel.BATTLE_LEVEL, Data.m_curBattleModel);
            Assert.Equal(1, Data.m_curClickPointName);
        }
        // Started without back, the boost is still held at the next start, until a battle uses it.
        using (var w = new World(save))
        {
            w.ReachMain();
            EnterMap(w);
            Point(1).OnPointerClick(null);
            Assert.True(GameObject.Find("itemBar_0").GetComponent<ReadyBar>().m_goBought.activeSelf);
            Ready.OnClickBtGameStart();
            // Waits until the battle shows the rush button, uses it and ends the battle. Back on
            // the map, the boost is no longer marked bought and the tool list is empty.
            w.RunUntil(() => Host.SceneName == "test" && Object.FindObjectOfType<BattleUITxt>().RushBtn.activeSelf);
            Object.FindObjectOfType<RushButton>().OnClick();
            Object.FindObjectOfType<BattleManager>().GameOver();
            w.RunUntil(() => Host.SceneName == "Main");
            Host.Run(1);
            EnterMap(w);
            Point(1).OnPointerClick(null);
            Assert.False(GameObject.Find("itemBar_0").GetComponent<ReadyBar>().m_goBought.activeSelf);
            Assert.Empty(Data.m_toolIdList);
        }
    }

    [Fact]
    public void WearAndStartBuysTheRecommendedWeaponForTheFightingHeroAndItIsKept()
    {
        string save;
        using (var w = new World())
        {
            save = w.Save;
            w.ReachMain();
            EnterMap(w);
            Point(1).OnPointerClick(null);
            // Wear-and-start buys the 30-diamond weapon out of 100, leaving 70, and takes the 5
            // stamina before starting.
            Ready.OnClickBtWearStart();
            Assert.Equal(70, Data.m_diamond);
            Assert.Equal(25, Data.m_power);
            w.RunUntil(() => Host.SceneName == "test");
        }
        using (var w = new World(save))
        {
            w.ReachMain();
            // After the reload the fighting hero wears weapon 300001 at level 3, the newest weapon
            // record, and the map hides its add marker.
            Assert.Equal(300001, PlayerData.GetInstance().GetCurWeaponId());
            Assert.Equal(3, DataMgr.GetInstance().m_dbWeaponLib.GetLaseInfo().m_level);
            Assert.False(EnterMap(w).m_goAdd.activeSelf);
        }
    }

    [Fact]
    public void ShortStaminaOrDiamondsOpenTheQuickBuyWhoseStaminaStartsTheBattleAndBackKeepsTheBoostsBought()
    {
        using (var w = new World())
        {
            w.ReachMain();
            EnterMap(w);
            Point(1).OnPointerClick(null);
            // With 20 diamonds the 30-diamond weapon can't be bought, so the diamond quick buy
            // opens and nothing starts.
            Data.m_diamond = 20;
            Ready.OnClickBtWearStart();
            Assert.NotNull(Ui.GetUIByKe<FastBuyBox>("diamondBuyBox"));
            Ui.GetUIByKe<FastBuyBox>("diamondBuyBox").OnClickBtClose();
            Host.Run(1);

            // The second boost costs 10 diamonds. Leaving the panel with back still keeps tool
            // 500005 in the tool library.
            GameObject.Find("itemBar_1").GetComponent<ReadyBar>().OnClickBtBuy();
            Assert.Equal(10, Data.m_diamond);
            Input.PressKey(KeyCode.Escape);
            Host.Frame();
            Input.ReleaseKey(KeyCode.Escape);
            w.RunUntil(() => Ready == null);
            Assert.Equal(new[] { 500005 }, DataMgr.GetInstance().m_dbToolLib.GetToolIdList());

            // A wear-and-start pressed before does not make the start's stamina buy a weapon.
            Point(1).OnPointerClick(null);
            // With no stamina, wear-and-start opens the stamina quick buy first, and the test
            // closes it. The plain start's quick buy then spends all 20 diamonds on stamina and
            // the battle loads with no weapon record, so the earlier wear-and-start does not carry
            // over.
            Data.m_power = 0;
            Data.m_diamond = 20;
            Ready.OnClickBtWearStart();
            Ui.GetUIByKe<FastBuyBox>("fastBuyBox").OnClickBtClose();
            Host.Run(1);
            Ready.OnClickBtGameStart();
            Ui.GetUIByKe<FastBuyBox>("fastBuyBox").OnClickBtBuy();
            Assert.Equal(15, Data.m_power);
            w.RunUntil(() => Host.SceneName == "test");
            Assert.Equal(0, Data.m_diamond);
            Assert.Null(DataMgr.GetInstance().m_dbWeaponLib.GetLaseInfo());
        }
    }

    [Fact]
    public void StaminaBoughtFromTheEndlessStartTakesTheTrialHeroIn()
    {
        using (var w = new World())
        {
            w.ReachMain();
            // The endless start reads level 4's restriction, set here to hero 100003. Buying
            // stamina from the quick buy starts the battle with that hero as a temporary one.
            ConfigMgr.GetInstance().m_configParse.libLevelInfo.GetInfoByID(4).m_restrict = 100003;
            Data.m_power = 0;
            BaseSingleSceneSingleton<Main>.GetInstance().OnClickBtEndless();
            w.RunUntil(() => Ready != null);
            Ready.OnClickBtGameStart();
            Ui.GetUIByKe<FastBuyBox>("fastBuyBox").OnClickBtBuy();
            w.RunUntil(() => Host.SceneName == "test");
            Assert.True(Data.m_useTempHero);
            Assert.Equal(100003, Data.m_FightHeroData.m_heroId);
        }
    }

    [Fact]
    public void TheEndlessPanelShowsTheRecordsAndStartsTheEndlessBattle()
    {
        using (var w = new World())
        {
            w.ReachMain();
            // A best distance of 56.7 is shown as 56, so it is cut down rather than rounded. The
            // ranking text is empty.
            Data.m_bestScoreEndless = 1234;
            Data.m_bestDisEndless = 56.7f;
            BaseSingleSceneSingleton<Main>.GetInstance().OnClickBtEndless();
            w.RunUntil(() => Ready != null);
            Assert.Equal("1234", Ready.m_tfBestScore.text);
            Assert.Equal("56", Ready.m_tfBestDis.text);
            Assert.Equal("", Ready.m_tfRanking.text);
            Assert.True(Ready.m_ctEndless.activeSelf);
            Assert.False(Ready.m_ctLevel.activeSelf);
            // The start is pressed only after the UI manager reports the open state.
            w.RunUntil(() => Ui.m_stateName == "open");

            Ready.OnClickBtGameStart();
            w.RunUntil(() => Host.SceneName == "test");
            Assert.Equal(BattleModel.BATTLE_ENDLESS, Data.m_curBattleModel);
        }
    }

    [Fact]
    public void AfterAWinTheSignMovesOnAndTheReadyPanelOpensForTheNextLevel()
    {
        using (var w = new World())
        {
            w.ReachMain();
            Pass(1);
            // As the win screen leaves it.
            Data.m_canAutoMoveMap = true;
            Data.m_autoMoveMapId = 1;
            Data.m_openInfoForLevel = true;
            SelectLevel map = EnterMap(w);
            Assert.Null(Ready);
            // The panel opens only once the sign has moved, within the RunUntil limit of 5. By
            // then level 2 is the clicked level, the auto-move flag is cleared and the sign sits
            // on point 2.
            w.RunUntil(() => Ready != null, 5);
            Assert.Equal(2, Data.m_curClickPointName);
            Assert.False(Data.m_canAutoMoveMap);
            Assert.Equal(Point(2).transform.position, map.m_mapList[1].m_levelSign.transform.position);
        }
    }
}
