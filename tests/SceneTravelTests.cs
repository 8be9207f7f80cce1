/*
 * Follows one LoadScene call from Main to SelectLevel through the Loading scene. It checks that
 * the UI state closes and opens around the switch and that the map resources are in memory
 * afterwards.
 */
using UnityEngine;
using Xunit;

public class SceneTravelTests
{
    [Fact]
    public void LoadSceneClosesTheDoorGoesThroughLoadingWithTheScenesRequestsAndOpensIt()
    {
        using (var w = new World())
        {
            w.ReachMain();
            BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene = GameObject.Find("Canvas/Main");
            BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("SelectLevel", true);
            // LoadScene returns while Main is still the scene; the switch happens over later
            // frames.
            Assert.Equal("Main", Host.SceneName);
            w.RunUntil(() => Host.SceneName == "Loading");
            Assert.Equal("close", BaseAllSceneSingleton<UIMgr>.GetInstance().m_stateName);
            // Four load requests are queued by the time Loading shows.
            Assert.Equal(4, BaseAllSceneSingleton<SceneMgr>.GetInstance().m_loadRequest.Count);
            w.RunUntil(() => Host.SceneName == "SelectLevel");
            Assert.Equal("open", BaseAllSceneSingleton<UIMgr>.GetInstance().m_stateName);
            foreach (string id in new[] { ResID.MAP_LEVEL_001, ResID.MAP_LEVEL_004 })
                Assert.NotNull(BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory(id));
        }
    }
}
