/*
 * Exercises the home scene: back-key handling, the hero carousel, the locked mode buttons and the
 * guide skip. Each test builds a World, reaches the home scene and drives it with simulated input
 * or Main's click handlers, then reads the results from PlayerData, UIMgr and GuideManager. Tests
 * that check persistence read the save first and rebuild a second World from it.
 */
using UnityEngine;
using Xunit;

public class HomeTests
{
    /// <summary>
    /// Presses at from, runs one frame, then moves to to and releases in the same step before one
    /// more frame. The swipe distance is to minus from, so (-200,0,0) to (-100,0,0) is a swipe of
    /// +100.
    /// </summary>
    static void Press(Vector3 from, Vector3 to)
    {
        Input.PressMouse(from);
        Host.Frame();
        Input.MoveMouse(to);
        Input.ReleaseMouse();
        Host.Frame();
    }

    [Fact]
    public void BackKeyGoesToTheTopPanelFirstThenAsksTheSceneToExit()
    {
        using (var w = new World())
        {
            w.ReachMain();
            w.RunUntil(() => Time.unscaledTime > 12);
            BaseSingleSceneSingleton<Main>.GetInstance().OnClickBtPlusGold();
            Assert.NotNull(BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<FastBuyBox>("fastBuyBox"));
            // The first back closes the quick buy and requests no quit. Only a second back, with
            // no panel open, requests the quit.
            Input.PressKey(KeyCode.Escape);
            Host.Run(1);
            Input.ReleaseKey(KeyCode.Escape);
            Assert.Null(BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<FastBuyBox>("fastBuyBox"));
            Assert.False(Host.QuitRequested);

            Input.PressKey(KeyCode.Escape);
            Host.Run(1);
            Assert.True(Host.QuitRequested);
        }
    }

    [Fact]
    public void DraggingTheCarouselChangesTheSavedFightingHeroAndATapOpensHeroInfo()
    {
        string save;
        using (var w = new World())
        {
            save = w.Save;
            w.ReachMain();
            HeroScroll scroll = BaseSingleSceneSingleton<Main>.GetInstance().m_heroScroll;
            Assert.Equal(100001, scroll.m_curHeroItem.m_heroInfo.m_id);
            // A -200 swipe moves from 100001 to 100003, and a +100 swipe goes back to 100001. Two
            // more left swipes reach 100004, which is stored as the fighting hero.
            Press(Vector3.zero, new Vector3(-200, 0, 0));
            Assert.Equal(100003, scroll.m_curHeroItem.m_heroInfo.m_id);
            Press(new Vector3(-200, 0, 0), new Vector3(-100, 0, 0));
            Assert.Equal(100001, scroll.m_curHeroItem.m_heroInfo.m_id);
            Press(Vector3.zero, new Vector3(-200, 0, 0));
            Press(Vector3.zero, new Vector3(-200, 0, 0));
            Assert.Equal(100004, PlayerData.GetInstance().m_curFightingHeroId);

            // A press that moves less than 5 pixels is a tap.
            Input.PressMouse(Vector3.zero);
            Host.Frame();
            Input.MoveMouse(new Vector3(3, 0, 0));
            Host.Frame();
            // After a move of only 3 pixels, clicking the hero item still opens the hero screen.
            BaseSingleSceneSingleton<Main>.GetInstance().OnClickHeroItem();
            w.RunUntil(() => Host.SceneName == "HeroInfo");
        }
        using (var w = new World(save))
        {
            w.ReachMain();
            // The reloaded home scene starts the carousel on the saved 100004.
            Assert.Equal(100004, BaseSingleSceneSingleton<Main>.GetInstance().m_heroScroll.m_curHeroItem.m_heroInfo.m_id);
        }
    }

    static MsgBox Box() => BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<MsgBox>("msgBox");

    [Fact]
    public void LockedModesAnswerWithTheLevelToPassAndPassingThemUnlocksWithBoxesInTurn()
    {
        using (var w = new World())
        {
            w.ReachMain();
            Main main = BaseSingleSceneSingleton<Main>.GetInstance();
            // Locked buttons are grayed but still answer a tap.
            Assert.NotNull(main.m_btBoss.GetComponent<UnityEngine.UI.Image>().material);
            Assert.NotNull(main.m_btLimit.GetComponent<UnityEngine.UI.Image>().material);
            // The boss button, while locked, answers with a message naming level 2 as the one to
            // pass.
            main.OnClickBtBoss();
            Assert.Equal("魔王模式未解锁,需要通过第 2 关", Box().m_txTip.text);
            Box().OnClickBtSure();
            Host.Run(1);
            Assert.Null(Box());

            // The battle records each level won.
            foreach (int level in new[] { 1, 2, 3 })
            {
                // Levels 1 to 3 are recorded, which passes the boss's level 2 and is also enough
                // to unlock the limit mode.
                PlayerData.GetInstance().m_curClickPointName = level;
                PlayerData.GetInstance().UpdateCurPointId();
            }
            // The unlock check runs when the home scene loads, so the test reloads it through the
            // Loading scene.
            SceneMgr.GetInstance().LoadScene("Main");
            w.RunUntil(() => Host.SceneName == "Loading");
            w.ReachMain();
            // Each congratulation comes in its own box: confirming the boss box brings up the
            // limit box. After both, the boss button loses its gray material and both flags are
            // stored as 1.
            Assert.Equal("恭喜解锁魔王模式", Box().m_txTip.text);
            Box().OnClickBtSure();
            Host.Run(1);
            Assert.Equal("恭喜解锁限时模式", Box().m_txTip.text);
            Box().OnClickBtSure();
            Host.Run(1);
            Assert.Null(Box());
            Assert.Null(BaseSingleSceneSingleton<Main>.GetInstance().m_btBoss.GetComponent<UnityEngine.UI.Image>().material);
            Assert.Equal(1, PlayerData.GetInstance().GetDataInt("unlockForBoss"));
            Assert.Equal(1, PlayerData.GetInstance().GetDataInt("unlockForLimit"));
            // The limit button gets its red dot.
            Assert.True(BaseSingleSceneSingleton<Main>.GetInstance().m_tipForLimit.activeSelf);

            // The congratulations come once.
            SceneMgr.GetInstance().LoadScene("Main");
            w.RunUntil(() => Host.SceneName == "Loading");
            w.ReachMain();
            Assert.Null(Box());
        }
    }

    [Fact]
    public void SkippingTheGuideMovesItToStep115AndHidesTheButtonForGood()
    {
        string save;
        using (var w = new World())
        {
            save = w.Save;
            w.ReachMain();
            Main main = BaseSingleSceneSingleton<Main>.GetInstance();
            Assert.True(main.m_JumpGuideBt.activeSelf);
            // Skipping jumps straight to guide step 115 and hides the skip button. The reload
            // shows that both survive a restart.
            main.onClickJumpGuide();
            Assert.Equal(115, GuideManager.GetInstance().GetCurStep());
            Assert.False(main.m_JumpGuideBt.activeSelf);
        }
        using (var w = new World(save))
        {
            w.ReachMain();
            Assert.Equal(115, GuideManager.GetInstance().GetCurStep());
            Assert.False(BaseSingleSceneSingleton<Main>.GetInstance().m_JumpGuideBt.activeSelf);
        }
    }
}
