using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A panel shown by UIMgr.ShowPanel: it pops in when it starts (StartEndCallback runs when that
/// ends), may ask for a screen mask behind it, and answers the back key through _dgtBackKey.
/// </summary>
public class BasePanel : BaseUI
{
    protected internal bool _needMask;
    protected internal Action _dgtBackKey;
    protected internal Action _dgtAfterLoadMask;
    protected internal bool _playEnterAct = true;

    public GameObject m_goMask;
    public GameObject m_parent;

    public Action StartEndCallback { get; set; }

    public BasePanel() { }

    public override void Start()
    {
        base.Start();
        if (_playEnterAct)
        {
            transform.localScale = Vector3.zero;
            transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack).OnComplete(EnterOver);
        }
        else
        {
            // Once the panel has started, so that a StartEndCallback set in its own Start runs too.
            Invoke("EnterOver", 0);
        }
    }

    private void EnterOver()
    {
        if (StartEndCallback != null)
        {
            StartEndCallback();
        }
    }

    public virtual void Update()
    {
    }

    public virtual void OnDestroy()
    {
    }

    /// <summary>
    /// Shrinks the panel, then runs onDone (which usually destroys it).
    /// </summary>
    public void PlayOutAct(TweenCallback onDone)
    {
        transform.DOScale(0.1f, 0.3f).SetEase(Ease.InSine).OnComplete(onDone);
    }
}
