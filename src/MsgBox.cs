/*
 * Shows a shared message box registered under the key "msgBox", placed under a given parent or
 * under the current scene. Create sets the text, font size, visible button set, message type and
 * click callback once UIMgr has shown it. Every button plays the out animation and then destroys
 * the panel. OnDestroy runs the click callback only when the box was not closed with the close
 * button. On the test scene, game time is paused after opening unless the battle is over, and
 * restored on destroy.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MsgBox : BasePanel
{
    public Text m_txTip;
    public List<GameObject> m_btList;

    private System.Action _dgtClickBt;
    private MsgBtType _type;
    private MsgType _msgType;
    /// <summary>
    /// Set only by OnClickBtClose. It stops OnDestroy from running _dgtClickBt.
    /// </summary>
    private bool _destroyByColose;

    public MsgBox() { }

    public override void Awake()
    {
        base.Awake();
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test")
        {
            DG.Tweening.DOTween.defaultTimeScaleIndependent = true;
        }
        _needMask = true;
        _dgtBackKey = () =>
        {
            OnClickBtClose();
        };
    }

    public override void Start()
    {
        base.Start();
        StartEndCallback = () =>
        {
            if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test" && (!BattleData.GetInstance().GameOver))
            {
                GameState.GetInstance().ApplyTimeScale(0);
            }
        };
    }

    public static MsgBox Create(string content, int fontSize = 30, MsgBtType type = MsgBtType.bt_sure, System.Action dgtClickBt = null, MsgType msgType = MsgType.msg_normal, Transform parent = null)
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;

        Transform boxParent;
        if (parent)
        {
            boxParent = parent;
        }
        else
        {
            boxParent = BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform;
        }
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("msgBox", boxParent, null, () =>
        {
            MsgBox p = BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<MsgBox>("msgBox");
            p.m_txTip.text = content;
            p.m_txTip.fontSize = fontSize;
            // Moves the box to the last sibling so it draws above the other UI under the same
            // parent.
            p.transform.SetAsLastSibling();
            p._msgType = msgType;
            p._type = type;
            p._dgtClickBt = dgtClickBt;
            p.SetBtVisible(type);
        }, false, false, string.Empty);
        return BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<MsgBox>("msgBox");
    }

    /// <summary>
    /// The button index must match the MsgBtType value. For example, a type with value 1 activates
    /// m_btList[1] and hides all others.
    /// </summary>
    private void SetBtVisible(MsgBtType type)
    {
        for (int i = 0; i < m_btList.Count; i++)
        {
            if (i == (int)type)
            {
                m_btList[i].SetActive(true);
            }
            else
            {
                m_btList[i].SetActive(false);
            }
        }
    }

    public void OnClickBtSure()
    {
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test")
        {
            DG.Tweening.DOTween.defaultTimeScaleIndependent = true;
        }
        // The out animation starts before scrolling is restored and before the message is sent.
        // _destroyByColose stays false, so the callback fires on destroy.
        PlayOutAct(new TweenCallback(OnDestroyCallBack));
        if (!BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        }
        if (_msgType == MsgType.msg_buyPowerSuccessful)
        {
            // Boxes typed as power-purchase success raise "msgBuySuccessful" from either button.
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("msgBuySuccessful", null);
        }
    }

    public void OnClickBtCall()
    { 
        // The call button takes exactly the same path as the sure button.
        OnClickBtSure();
    }

    public void OnClickBtClose()
    {
        _destroyByColose = true;
        if (!BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        }
        if (_msgType == MsgType.msg_buyPowerSuccessful)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("msgBuySuccessful", null);
        }
        PlayOutAct(new TweenCallback(OnDestroyCallBack));
    }

    /// <summary>
    /// Undoes Awake and StartEndCallback on the test scene by resetting the DOTween default and
    /// removing the time scale. After that, it runs the click callback.
    /// </summary>
    public override void OnDestroy()
    {
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test")
        {
            DG.Tweening.DOTween.defaultTimeScaleIndependent = false;
        }
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test")
        {
            GameState.GetInstance().RemoveTimeScale();
        }
        if (_dgtClickBt != null && (!_destroyByColose))
        {
            _dgtClickBt();
        }
    }

    private void OnDestroyCallBack()
    {
        // Destroys the panel and its mask before announcing "closeMsgBox" to listeners.
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("msgBox");
        GameObject.Destroy(m_goMask);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("closeMsgBox", null);
    }


}
