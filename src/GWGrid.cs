/*
 * Shows one obtained weapon as a grid cell. InitView fills in the name and star row and loads the
 * weapon icon. When the icon's scale tween ends, it plays the upgrade effect and sound, then calls
 * the caller's follow-up action, which MutilContent uses to reveal cells one after another. Clicks
 * copy the weapon's name and description into the shared WeaponGetPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class GWGrid : MonoBehaviour {

    public SkeletonAnimation m_spUpAni;
    public StarPos m_starPos;
    public Toggle m_toggle;
    public Transform m_ctIcon;
    public Text m_tfName;
    public WeaponGetPanel _panel;

    private SingleWeaponInfo _wInfo;
    System.Action _dgtAfterShow;
    bool _isClicked;

    /// <summary>
    /// The star row stays hidden until InitView has star values to show.
    /// </summary>
    void Awake() {
        m_starPos.gameObject.SetActive(false);
    }

    public void InitView(SingleWeaponInfo info, System.Action dgtAfterShow = null) {
        _wInfo = info;
        _dgtAfterShow = dgtAfterShow;
        m_tfName.text = _wInfo.m_name;

        m_starPos.gameObject.SetActive(true);
        m_starPos.SetNoStar(_wInfo.m_eStar, 16, true);
        m_starPos.SetStar(_wInfo.m_sStar);
        LoadRequest addWeaponReq = new LoadRequest(info.m_resId, "Prefab/weapon/" + info.m_resId);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(addWeaponReq, m_ctIcon, WeaponAni, (GameObject go)=> {
            m_toggle.isOn = true;

            go.transform.localScale = Vector3.one * 2;
        });
    }

    private void WeaponAni(GameObject go) {
        if (go != null) {
            Tweener tw = go.transform.DOScale(1, 0.2f);
            tw.SetEase(Ease.InOutBack);
            // Runs once the icon has shrunk to normal size over 0.2 s. The stored follow-up is
            // what starts the next cell, so dropping it stalls the chain.
            tw.OnComplete(() => {
                tw.Kill();
                m_spUpAni.gameObject.SetActive(true);
                m_spUpAni.state.SetAnimation(0, "effect", false);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.ui_levelUp));
                if (_dgtAfterShow != null) {
                    _dgtAfterShow();
                }
            });
        }
    }

    public void OnClickSelf(bool inOn) {
        // Alternating calls: the first fills the panel's texts, the next only clears the flag, and
        // so on.
        if (!_isClicked) {
            _panel.m_tfName.text = _wInfo.m_name;
            _panel.m_tfDes.text = _wInfo.m_des;
            _isClicked = true;
        } else {
            _isClicked = false;
        }
    }
}
