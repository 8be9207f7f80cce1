using UnityEngine;
using Xunit;

public class HomeTests
{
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
            BaseSingleSceneSingleton<Main>.GetInstance().OnClickHeroItem();
            w.RunUntil(() => Host.SceneName == "HeroInfo");
        }
        using (var w = new World(save))
        {
            w.ReachMain();
            Assert.Equal(100004, BaseSingleSceneSingleton<Main>.GetInstance().m_heroScroll.m_curHeroItem.m_heroInfo.m_id);
        }
    }
}
