/*
 * Shows one line of story dialogue with a portrait on the left or right. ShowUI reads the icon id,
 * side and text from its data dictionary, loads the portrait sprite and places the bar off to that
 * side. MoveBar slides the bar in, then moves and fades in the background, and only then starts
 * the timer. Update raises "plotOver" once after two unscaled seconds. GoToNextPlot skips the
 * wait.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlotBar : BaseUI
{

    public Image m_leftIcon;
    public Image m_rightIcon;
    public Text m_tfContent;
    public Transform m_bgTransform;
    public CanvasGroup m_bgCanvasGroup;
    /// <summary>
    /// Gates the timer in Update. It is turned on when MoveBar's animation ends or by GoToNextPlot,
    /// and turned off after "plotOver" fires.
    /// </summary>
    [HideInInspector]
    public bool m_canTime;

    private string _iconId;
    private string _pos;

    private float _curTime;
    private float _duration = 2f;

    public PlotBar() { }

    public override void Start()
    {
        base.Start();
        // Keeps the background invisible until MoveBar fades it in.
        m_bgCanvasGroup.alpha = 0;
    }

    private void Update()
    {
        if (m_canTime)
        {
            // Unscaled time keeps the timer running while game time is paused.
            _curTime += Time.unscaledDeltaTime;
            if (_curTime >= _duration)
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("plotOver", null);
                _curTime = 0;
                m_canTime = false;
            }
        }
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // The data must be a string dictionary with "iconId", "pos" and "content" keys. Otherwise
        // the cast or the lookups throw.
        Dictionary<string, string> dic = _data as Dictionary<string, string>;
        _iconId = dic["iconId"];
        _pos = dic["pos"];
        m_tfContent.text = dic["content"];
        LoadRequest request = GameTool.GetLoadRequest(_iconId, "Texture/" + _iconId);
        // Any side other than "left" uses the right icon. The start position is set only for
        // "left" and "right".
        Image icon = _pos == "left" ? m_leftIcon : m_rightIcon;
        BaseAllSceneSingleton<ResMgr>.GetInstance().LoadSingleRes(request, () =>
        {
            // The sprite is taken from ResMgr's memory only after the load callback fires.
            icon.sprite = BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory(_iconId) as Sprite;
        });
        if (_pos == "left")
        {
            this.transform.localPosition = new Vector3(-720, 24, 0);
            m_bgTransform.localPosition = new Vector3(43, 38);
        }
        else if (_pos == "right")
        {
            this.transform.localPosition = new Vector3(720, -195, 0);
            m_bgTransform.localPosition = new Vector3(43, -70);
        }
        MoveBar();
    }

    public void GoToNextPlot()
    {
        m_canTime = true;
        // Setting the elapsed time to the full duration makes the next Update fire "plotOver" at
        // once.
        _curTime = _duration;
    }

    //移动
    private void MoveBar()
    {
        // MoveBar treats any side other than "right" as left.
        if (_pos == "right")
        {
            this.transform.DOLocalMoveX(-87, 0.3f).OnComplete(() =>
            {
                m_bgTransform.DOLocalMove(new Vector3(43, -16), 0.5f).OnComplete(() =>
                {
                    m_canTime = true;
                });

                m_bgCanvasGroup.DOFade(1, 0.5f);
            });
        }
        else
        {
            this.transform.DOLocalMoveX(-18, 0.3f).OnComplete(() =>
            {
                m_bgTransform.DOLocalMove(new Vector3(43, -16), 0.5f).OnComplete(() =>
                {
                    m_canTime = true;
                });

                m_bgCanvasGroup.DOFade(1, 0.5f);
            });
        }
    }
}
