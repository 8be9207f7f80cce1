using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Shown when a hero is got on the hero screen: the hero ("hero"), with the level ("sLevel") and
/// stars ("sStar") it comes with. Its button and the back key close it.
/// </summary>
public class HeroGetPanel : BasePanel
{
    public Text m_tfName;
    public Text m_tfLevel;
    public StarPos m_starPos;

    public override void Awake()
    {
        base.Awake();
        _dgtBackKey = OnClickBtClose;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        Dictionary<string, object> msg = _data as Dictionary<string, object>;
        SingleHeroInfo hero = (SingleHeroInfo)msg["hero"];
        m_tfName.text = hero.m_name;
        m_tfLevel.text = "LV." + msg["sLevel"];
        m_starPos.SetNoStar(hero.m_estar);
        m_starPos.SetStar((int)msg["sStar"]);
    }

    public void OnClickBtClose()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel(ResID.PANEL_HERO_GET);
    }
}
