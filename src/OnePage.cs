/*
 * Plays one page of an opening sequence. Its DOTween animations run one after another, each
 * started from the previous one's completion callback. After the last one finishes, Update waits
 * m_durationForPage seconds and then tells the OpenAni scene to move on to the next page.
 */
using UnityEngine;
using System;
using DG.Tweening;
using System.Collections.Generic;

public class OnePage : MonoBehaviour {
    public float  m_speed = 10;
    public float m_durationForPage = 1; // 相邻页面运动的间隔时间
    public float m_durationForClip = 0.5f; // 每页动画动作的间隔时间
    public List<DOTweenAnimation> m_doTweenList;

    private int _curIndex ;
    private int _aniIndex;
    private float _pageTimer;
    private bool _startPageTimer;

    void Update() {
        if (_startPageTimer) {
            _pageTimer += Time.deltaTime;
            if (_pageTimer >= m_durationForPage) {
                _pageTimer = 0;
                _startPageTimer = false;
                BaseSingleSceneSingleton<OpenAni>.GetInstance().PlayAni();
            }
        }
    }

    public void SetData() {
        foreach (var item in m_doTweenList) {
            item.duration = m_durationForClip;
        }
    }

    /// <summary>
    /// Only starts the clip at _aniIndex, and HandleCompleteAni advances that index, so calling
    /// this again after the last clip does nothing.
    /// </summary>
    public void PlayAni() {
        if (_aniIndex < m_doTweenList.Count) {
            _curIndex = _aniIndex;
            m_doTweenList[_aniIndex].DOPlayForward();
            m_doTweenList[_aniIndex].onComplete.AddListener(HandleCompleteAni);
        }
    }

    private void HandleCompleteAni() {
        _aniIndex++;
        if (_aniIndex >= m_doTweenList.Count) {
            _startPageTimer = true;
        } else {
            PlayAni();
        }
    }

    public void AddSpeed() {
    }
}
