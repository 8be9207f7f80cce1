/*
 * Shows the weapons just obtained, then the share and OK buttons and the share quota. ShowUI opens
 * a transparent screen mask, kept in the static m_revealMask, and builds the view. A single weapon
 * gets a title animation then its icon and effect; several go to MutilContent. Both paths end in
 * PlayBtAni, which pops in the buttons, destroys the mask and sets up the share state. TimeMgr's
 * reset-timer flag decides whether sharing is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class WeaponGetPanel : BasePanel {
    public SkeletonAnimation m_spUpAni;
    public MyButton m_btShare;
    public MyButton m_btOk;
    public GameObject m_goShareTip;
    public GameObject m_goTitel;
    public ScrollRect m_scrollRect; // too close we must waiting animation end
    public MutilContent m_mutilContent;

    // Single
    public GameObject m_ctSingle;
    public StarPos m_starPos;
    public Transform m_ctWeapon;
    public Text m_tfResetTime;
    public Text m_tfResidueNum;
    public Text m_tfName;
    public Text m_tfDes;

    /// <summary>
    /// Static so MutilContent can pass it to PlayBtAni; it holds the screen mask from the latest
    /// ShowUI.
    /// </summary>
    public static GameObject m_revealMask;
    private List<SingleWeaponInfo> _infoList;
    private bool _isSingle;
    private int _curShareTimes ;
    private int _residue;
    private int _limit;

    public override void Awake() {
        base.Awake();
        // The scroll view stays off until the StartEndCallback set in InitView turns it on.
        m_scrollRect.enabled = false;

        _needMask = true;
        _dgtBackKey = OnClickBtSure;

        // Registered here and removed in OnDestroy, so the handler is tied to this panel's
        // lifetime.
        InitListener();
    }

    public override void Update() {
        base.Update();

        if (BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetShareTimerForW) {
            m_tfResetTime.text = "下次分享：" + BaseAllSceneSingleton<TimeMgr>.GetInstance().GetCountDownForNextResetShareWeapon();
        }

        // Share success arrives as a PlayerData flag; clearing it before handling makes each
        // success count once.
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_isShareSuccessful) {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_isShareSuccessful = false;
            HandleShareSuccessful();
        }
    }

    private void InitListener() {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("resetShareForW", HandleUpdateForResetEvent);
    }

    public override void ShowUI() {
        base.ShowUI();
        _limit = BaseAllSceneSingleton<PlayerData>.GetInstance().m_sharForWLimit;
        // _data must hold a List<SingleWeaponInfo>; exactly one entry selects the single-weapon
        // layout.
        _infoList = _data as List<SingleWeaponInfo>;
        if (_infoList.Count == 1) {
            _isSingle = true;
        }

        m_goTitel.SetActive(false);
        // One callback of the screen mask's ShowUI runs InitView; the other stores the mask and
        // makes it fully transparent.
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowUI("screenMask", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, ()=> {
            InitView();
        },(GameObject go)=> {
            m_revealMask = go;
            Image img = go.GetComponent<Image>();
            img.color = new Color(0, 0, 0, 0);
        });
    }

    private void InitView() {
        m_btOk.gameObject.SetActive(false);
        m_btShare.gameObject.SetActive(false);
        m_tfResetTime.gameObject.SetActive(false);
        m_tfResidueNum.gameObject.SetActive(false);

        StartEndCallback = () => {
            m_scrollRect.enabled = true;
        };

        if (_isSingle) {
            m_ctSingle.SetActive(true);
            m_mutilContent.gameObject.SetActive(false);
            InitViewForSingle();
        } else {
            m_mutilContent.gameObject.SetActive(true);
            m_ctSingle.SetActive(false);
            InitViewForMutil();
        }
    }

    /// <summary>
    /// Runs after the OK button's pop. With the reset timer off, sharing is enabled, the tip shows
    /// only before the first share, and the quota text is filled (limit 3 with 1 share gives 2/3)
    /// but stays hidden. With the timer on, sharing is disabled and the countdown shows.
    /// </summary>
    private void InitAfterAni() {
        _curShareTimes = BaseAllSceneSingleton<PlayerData>.GetInstance().m_curShareForWTimes;
        if (!BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetShareTimerForW) {
            m_btShare.EnableTouch(true);
            if (_curShareTimes >= 1) {
                m_goShareTip.SetActive(false);
            } else {
                m_goShareTip.SetActive(true);
            }
            _residue = _limit - _curShareTimes;
            m_tfResidueNum.text = "分享次数：" + _residue + "/" + _limit;
            m_tfResidueNum.gameObject.SetActive(false);
            m_tfResetTime.gameObject.SetActive(false);
        } else {
            m_btShare.EnableTouch(false);
            m_goShareTip.SetActive(false);
            m_tfResidueNum.gameObject.SetActive(false);
            m_tfResetTime.gameObject.SetActive(true);
        }
    }

    private void InitViewForSingle() {
        SingleWeaponInfo info = _infoList[0];
        m_tfName.text = info.m_name;
        m_tfDes.text = info.m_des;

        m_starPos.SetNoStar(info.m_eStar, 16, true);
        m_starPos.SetStar(info.m_sStar);

        TitleAni(()=> {
            LoadRequest addWeaponReq = new LoadRequest(info.m_resId, "Prefab/weapon/" + info.m_resId);
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(addWeaponReq, m_ctWeapon, WeaponAni, (GameObject go)=> {
                go.transform.localScale = Vector3.one *2;
            });
        });
    }

    private void InitViewForMutil() {
        TitleAni(()=> {
            m_mutilContent.InitView(_infoList, this);
        });
    }

    /// <summary>
    /// The title shrinks from 1.5× to normal size over 0.8 s; the follow-up runs before the tween
    /// is killed.
    /// </summary>
    private void TitleAni(System.Action dgtAfterTitleAni = null) {
        m_goTitel.transform.localScale = Vector3.one * 1.5f;
        m_goTitel.SetActive(true);
        Tweener tw = m_goTitel.transform.DOScale(1, 0.8f);
        tw.SetEase(Ease.InOutBack);
        tw.OnComplete(() => {
            if (dgtAfterTitleAni != null) {
                dgtAfterTitleAni();
            }
            tw.Kill();
        });
    }

    /// <summary>
    /// Scales the single weapon to 1 over 0.5 s, then plays the effect and sound and starts the
    /// button animation with the stored mask.
    /// </summary>
    private void WeaponAni(GameObject go) {
        if (go != null) {
            Tweener tw = go.transform.DOScale(1, 0.5f);
            tw.SetEase(Ease.InOutBack);
            tw.OnComplete(() => {
                m_spUpAni.gameObject.SetActive(true);
                m_spUpAni.state.SetAnimation(0, "effect", false);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.ui_levelUp));
                PlayBtAni(m_revealMask);
            });
        }
    }

    /// <summary>
    /// Handles the reset message: the count drops to 0 in PlayerData and here, so the quota is full
    /// again and sharing reopens.
    /// </summary>
    private void HandleUpdateForResetEvent(object obj) {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_curShareForWTimes = 0;
        _curShareTimes = 0;
        _residue = _limit - _curShareTimes;
        m_tfResidueNum.text = "分享次数：" + _residue + "/" + _limit;
        m_btShare.EnableTouch(true);
        m_goShareTip.SetActive(true);
        m_tfResetTime.gameObject.SetActive(false);
        m_tfResidueNum.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each success is counted in PlayerData and locally; only the first share since the last reset
    /// pays 5 diamonds. Reaching the limit (e.g. the second share with limit 2) starts the reset
    /// timer and swaps the quota text for the countdown. The share button is disabled after every
    /// success. An exception stops the remaining steps and is swallowed.
    /// </summary>
    private void HandleShareSuccessful() {
        try {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_hasShareForW = true;
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_curShareForWTimes++;
            _curShareTimes++;
            if (_curShareTimes == 1) {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond += 5;
            }
            _residue = _limit - _curShareTimes;
            if (_residue == 0) {
                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetShareTimerForW = true;
                m_tfResidueNum.gameObject.SetActive(false);
                m_tfResetTime.gameObject.SetActive(true);
            } else {
                m_tfResidueNum.text = "分享次数：" + _residue + "/" + _limit;
            }
            m_btShare.EnableTouch(false);
            m_goShareTip.SetActive(false);
        } catch (System.Exception) { }
    }

    /// <summary>
    /// The share button pops to 1.4× and back, then the OK button pops to 1.3× and back. Only then
    /// is the given mask destroyed and InitAfterAni run.
    /// </summary>
    public void PlayBtAni(GameObject mask) {
        m_btShare.gameObject.SetActive(true);
        Sequence shareSeq = DOTween.Sequence();
        shareSeq.Append(m_btShare.transform.DOScale(1.4f, 0.2f)).SetEase(Ease.OutBack);
        shareSeq.Append(m_btShare.transform.DOScale(1, 0.4f)).SetEase(Ease.OutBack);
        shareSeq.AppendCallback(() => {
            m_btOk.gameObject.SetActive(true);
            Sequence okSeq = DOTween.Sequence();
            okSeq.Append(m_btOk.transform.DOScale(1.3f, 0.2f)).SetEase(Ease.InOutBack);
            okSeq.Append(m_btOk.transform.DOScale(1, 0.4f)).SetEase(Ease.InOutBack);
            okSeq.AppendCallback(() => {
                Destroy(mask);

                InitAfterAni();
            });
            okSeq.SetAutoKill(true);
            okSeq.Play();
        });
        shareSeq.SetAutoKill(true);
        shareSeq.Play();
    }

    public void OnClickBtShare() {
        LuckyBoxPanel.m_canClickBt = true;
        WeChat.Share();
    }

    public void OnClickBtSure() {
        LuckyBoxPanel.m_canClickBt = true;
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("weaponGetPanel");
        // Unity objects compare equal to null once destroyed, so this skips a mask that PlayBtAni
        // has already removed.
        if (m_revealMask != null) 
            Destroy(m_revealMask);
        Destroy(m_goMask);
    }

    public override void OnDestroy() {
        base.OnDestroy();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("resetShareForW", HandleUpdateForResetEvent);
    }
}
