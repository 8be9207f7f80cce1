/*
 * Drives the opening scene page by page. At Start every page gets its clip durations, then PlayAni
 * shows the next page and plays it. Each OnePage calls PlayAni again when it finishes, and once
 * every page has played, PlayAni loads the GameStart scene.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class OpenAni : BaseScene<OpenAni> {
    public List<OnePage> m_pageList;
    private int _curIndex;
    private int _pageIndex;

    public override void Start() {
        base.Start();
        InitView();
    }

    private void InitView() {
        foreach (var item in m_pageList) {
            item.SetData();
        }

        PlayAni();
    }

    public void PlayAni() {
        int beforeIndex = _pageIndex - 1;
        // The last page is never hidden here, so it stays on screen while the next scene loads.
        if (beforeIndex >= 0 && beforeIndex < m_pageList.Count - 1) {
            m_pageList[beforeIndex].gameObject.SetActive(false);
        }

        if (_pageIndex < m_pageList.Count) {
            _curIndex = _pageIndex;
            m_pageList[_pageIndex].gameObject.SetActive(true);
            m_pageList[_pageIndex].PlayAni();
            ++_pageIndex;
        } else {
            BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("GameStart", false);
        }
    }

    public void AddSpeed () {
        GameLog.Glog<OpenAni>(this, "11111111111111111111");
        m_pageList[_curIndex].AddSpeed();
    }
}
