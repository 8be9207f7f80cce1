/*
 * Base for a dialogue bar that, once a subclass sets m_canTime, counts real time and broadcasts
 * "plotOver" after _duration seconds, then stops and resets its counter. GoToNextPlot makes that
 * broadcast happen on the next frame. Subclasses fill in the text and icon through ShowUI or
 * GoOnShow, and the background starts fully transparent.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class BasePlotBar : BaseUI
{
    public CanvasGroup m_bgCanvasGroup;
    public Text m_tfContent;
    public Transform m_bgTransform;

    [HideInInspector]
    public bool m_canTime;

    // 秒
    protected float _duration = 2;
    protected float _curTime;

    protected string _iconId;

    public override void Start()
    {
        base.Start();
        m_bgCanvasGroup.alpha = 0;
    }

    void Update()
    {
        // 计时
        if (m_canTime)
        {
            // Unscaled delta time keeps the countdown running even while Time.timeScale is zero.
            _curTime += Time.unscaledDeltaTime;

            if (_curTime >= _duration)
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("plotOver", null);
                _curTime = 0;
                m_canTime = false;
            }
        }
    }
    /// <summary>
    /// 跳过,到下一步
    /// </summary>
    public void GoToNextPlot()
    {
        m_canTime = true;
        // Setting the counter to the full duration makes the next Update reach the threshold, fire
        // "plotOver" at once and reset.
        _curTime = _duration;
    }

    public abstract void GoOnShow(Dictionary<string, string> dataDic);
}
