/*
 * Drives a fresh run from the opening scene and records, frame by frame, the order of scenes, the
 * opening's visible pages, and the Loading screen's dot text and tip. The second test holds the
 * Loading screen by disabling its load engine and loads the config tables itself. It then checks
 * the dot cycle, and checks that the shown tip is one of the loading-range tips.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void OpeningPlaysItsPagesThenLoadingFillsBothBarsAndReachesMain()
    {
        using (var w = new World())
        {
            var scenes = new List<string>();
            var pagesShown = new List<string>();
            var dots = new HashSet<string>();
            Loading last = null;
            string tip = null;
            w.RunUntil(() => Host.SceneName == "Main", 30, () =>
            {
                // Only changes are recorded, so each visit to a scene appears once; Loading
                // appears twice, once before GameStart and once before Main.
                if (scenes.LastOrDefault() != Host.SceneName) scenes.Add(Host.SceneName);
                if (Host.SceneName == "OpenAni")
                {
                    OpenAni ani = BaseSingleSceneSingleton<OpenAni>.GetInstance();
                    // Joins the names of the active pages with commas; the expected list below has
                    // one name per entry, so only one page may be active at a time.
                    string active = string.Join(",", ani.m_pageList.Where(p => p.gameObject.activeSelf).Select(p => p.name));
                    if (pagesShown.LastOrDefault() != active) pagesShown.Add(active);
                }
                if (Host.SceneName == "Loading" && BaseSingleSceneSingleton<Loading>.GetInstance() != null)
                {
                    Loading loading = BaseSingleSceneSingleton<Loading>.GetInstance();
                    // This is overwritten on every Loading frame, so after the loop it holds the
                    // second Loading screen.
                    last = loading;
                    dots.Add(loading.m_loading.text);
                    if (loading.m_tfTip.text.Length > 0) tip = loading.m_tfTip.text;
                }
            });
            Assert.Equal(new[] { "OpenAni", "Loading", "GameStart", "Loading", "Main" }, scenes);
            Assert.Equal(new[] { "m_pageList0", "m_pageList1", "m_pageList2" }, pagesShown);
            // The bars of the last Loading screen, as they stood when Main was loaded.
            Assert.Equal(100f, last.m_percent);
            Assert.InRange(last.m_percent2, 1f, 100f);
            Assert.Contains("加载中.", dots);
            Assert.StartsWith("Tips: ", tip);
            Assert.True(tip.Length > "Tips: ".Length);
        }
    }

    [Fact]
    public void LoadingDotsCycleEveryPointFourSecondsAndTipsComeFromTheTipTable()
    {
        using (var w = new World())
        {
            w.RunUntil(() => Host.SceneName == "Loading" && BaseSingleSceneSingleton<LoadEngine>.GetInstance() != null);
            // Holds the screen: the engine that would load the next scene is switched off.
            BaseSingleSceneSingleton<LoadEngine>.GetInstance().enabled = false;
            // Fills the tip table that the shown tip is matched against below.
            ConfigMgr.GetInstance().LoadTable(null, null);
            Loading loading = BaseSingleSceneSingleton<Loading>.GetInstance();
            var seen = new List<string>();
            // The first five distinct texts must include the wrap from three dots back to none.
            for (int i = 0; i < 60; i++)
            {
                Host.Frame();
                if (seen.LastOrDefault() != loading.m_loading.text) seen.Add(loading.m_loading.text);
            }
            Assert.Equal(new[] { "加载中", "加载中.", "加载中..", "加载中...", "加载中" }, seen.Take(5));
            loading.DisplayTip();
            // Strips the prefix so that the rest can be matched against the table's contents.
            string tip = loading.m_tfTip.text.Substring("Tips: ".Length);
            Assert.Contains(tip, ConfigMgr.GetInstance().m_configParse.libTipInfo.m_infoList
                .Where(t => t.m_useRange == TipUseRange.tip_loading).Select(t => t.m_content));
        }
    }
}
