using UnityEngine.UI;

/// <summary>
/// The announcement ("announcementPanel"): the cloud's broadcast text (SDKManager.BroadText). Its
/// button and the back key close it.
/// </summary>
public class AnnouncementPanel : BasePanel
{
    public Text m_txContent;

    public override void Awake()
    {
        base.Awake();
        _dgtBackKey = OnClickBtClose;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        m_txContent.text = SDKManager.GetSDKManager().BroadText;
    }

    public void OnClickBtClose()
    {
        UIMgr.GetInstance().DestroyPanel("announcementPanel");
    }
}
