/// <summary>
/// Knows whether a panel is still open under the one closing, so that the home screen's scrolling
/// stays off until the last panel closes.
/// </summary>
public class PanelMgr : BaseAllSceneSingleton<PanelMgr>
{
    public bool m_havePrePanel
    {
        get { return BaseAllSceneSingleton<UIMgr>.GetInstance().GetPanelCount() > 1; }
    }
}
