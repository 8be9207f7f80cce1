/*
 * Gives pop-up panels a shared scale-in and scale-out animation with a sound, driven by DOTween
 * sequences. If the enter animation is enabled before Awake, the animated transform starts at zero
 * scale and Start grows it back. StartEndCallback fires once growth finishes. EndCallback fires
 * near the end of the exit, just before the panel is hidden or destroyed. IsPlay blocks a second
 * entry while one is running.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 界面弹出/消失控制
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class PopPanelBase : MonoBehaviour
{
    #region field
    private Transform myTransform;
    private AudioSource audioSource;//弹出窗口统一播放音效

    /// <summary>
    /// Read in Awake and Start, so SetHasEnterAct must run before those to change how the panel
    /// opens.
    /// </summary>
    private bool HasEnterAct = false;
    /// <summary>
    /// Set while the enter animation runs; cleared when it finishes or when an exit completes.
    /// </summary>
    private bool IsPlay = false;

    private Transform ActTrans = null;
    #endregion
    #region 进入退出结束回调
    public Action EndCallback { get; set; }

    public Action StartEndCallback { get; set; }
    #endregion

    #region BaseFunc

    public virtual void Awake()
    {
        if (HasEnterAct)
        {
            if (ActTrans == null)
            {
                // With no target given, the panel animates its own transform.
                ActTrans = transform;
            }
            ActTrans.localScale=new Vector3(0,0,0);
        }
    }

    public virtual void Start()
    {

        myTransform = transform;
        audioSource = gameObject.GetComponent<AudioSource>();
        if (myTransform.parent != null)
        {
            // Last sibling draws on top of the other children of the same parent.
            myTransform.SetAsLastSibling();
        }
        if (HasEnterAct)
        {
            // ActTrans may still be null here; PlayEnterAct then falls back to myTransform, cached
            // just above.
            PlayEnterAct(ActTrans);
        }
    }

    void OnDestroy()
    {
        
    }

    void OnEnable()
    {
     
    }
    void OnDisable()
    {
 
    }

    /// <summary>
    /// 设置有弹出动画以及动效位置
    /// </summary>
    /// <param name="has"></param>
    /// <param name="trans"></param>
    public void SetHasEnterAct(bool has, Transform trans = null)
    {
        HasEnterAct = has;
        ActTrans = trans;
    }

    #endregion
    #region 进入退出
    /// <summary>
    /// 通用进入动效
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="duration"></param>
    public virtual void PlayEnterAct(Transform trans = null,float duration=0.3f)
    {
        if (IsPlay)
        {
            return;//已经播放 防止连续点击
        }
        IsPlay = true;
        if (trans == null)
        {
            // Relies on myTransform, which Start caches.
            trans = myTransform;
        }

        SoundManager.GetInstance().PlayEffect(audioSource, AudioDefine.panel_PopIn);//进入播放音效
        gameObject.SetActive(true);

        Sequence seq = DOTween.Sequence();
        // OutBack overshoots slightly past full size before settling at 1.
        seq.Append(trans.DOScale(1.0f, duration).SetEase(Ease.OutBack));
        // Clears IsPlay so a later PlayEnterAct call can run again.
        seq.AppendCallback(EnterOverDeal);
        seq.AppendInterval(0.02f);
        seq.SetAutoKill(true);
        seq.Play();
    }
    private void EnterOverDeal()
    {
        IsPlay = false;
        if (StartEndCallback!=null)
        {
            StartEndCallback();
        }
    }

    /// <summary>
    /// 通用消失动效
    /// </summary>
    /// <param name="destroy"></param>
    /// <param name="trans"></param>
    public virtual void PlayOutAct(bool destroy,Transform trans=null)
    {
        if (trans == null)
        {
            trans = myTransform;
        }

        SoundManager.GetInstance().PlayEffect(audioSource, AudioDefine.panel_PopIn);
        // The shrink runs as its own tween, and the sequence below only times the callbacks.
        // EndCallback fires at 0.28 s, just before the 0.3 s shrink ends, and the panel is hidden
        // or destroyed 0.02 s later.
        trans.DOScale(0.1f, 0.3f).SetEase(Ease.InSine);
        Sequence seq = DOTween.Sequence();
        seq.PrependInterval(0.28f);
        seq.AppendCallback(EndDelagate);
        seq.AppendInterval(0.02f);
        if (destroy)
        {
            seq.AppendCallback(OutActDes);
        }
        else
        {
            seq.AppendCallback(OutAct);
        }
        seq.SetAutoKill(true);
        seq.Play();
    }

    private void OutAct()
    {
        IsPlay = false;
        gameObject.SetActive(false);
    }

    private void OutActDes()
    {
        IsPlay = false;
        gameObject.SetActive(false);
        // The object is deactivated first, then destroyed, and both hooks end with IsPlay cleared.
        Destroy(gameObject);
    }
    private void EndDelagate()
    {
        if (EndCallback!=null)
        {
            EndCallback();
        }
    }
    #endregion
}
