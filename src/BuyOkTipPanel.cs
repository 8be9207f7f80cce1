/*
 * Shows a tip panel with a screen mask and listens for the "screenMaskClick" message only while
 * shown. The first mask click destroys the mask and unregisters the handler. OnDestroy unregisters
 * again so the handler does not outlive the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BuyOkTipPanel : BasePanel
{
    public Image m_icon;
    public Text m_tfNum;

    public BuyOkTipPanel() { }

    public override void Awake()
    {
        base.Awake();
        _needMask = true;
    }

    public override void ShowUI()
    {
        base.ShowUI();

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("screenMaskClick", OnClickScreenMask);
    }

    private void OnClickScreenMask(object data)
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("screenMaskClick", OnClickScreenMask);

        GameObject.Destroy(m_goMask);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Closed without a click on the mask.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("screenMaskClick", OnClickScreenMask);
    }
}
