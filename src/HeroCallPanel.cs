using UnityEngine.UI;

/// <summary>
/// Opened by a hero card's call button with the card: the hero and how it is unlocked. Its button
/// and the back key close it.
/// </summary>
public class HeroCallPanel : BasePanel
{
    public Text m_tfName;
    public Text m_tfDes;

    public override void Awake()
    {
        base.Awake();
        _dgtBackKey = OnClickBtClose;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        HeroItem item = _data as HeroItem;
        m_tfName.text = item.m_heroName;
        m_tfDes.text = item.m_heroInfo.m_unlockDes;
    }

    public void OnClickBtClose()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel(ResID.PANEL_HERO_CALL);
    }
}
