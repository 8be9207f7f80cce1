using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hero carousel of the hero screen: HeroScroll's cards, the centred one handed to HeroInfo
/// with its stars and level. A hero got here ("updateHeroItem") is shown again.
/// </summary>
public class HSInHeroInfo : HeroScroll
{
    public StarPos m_starPos;
    public Text m_tfLevel;

    void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateHeroItem", HandleUpdateHeroItem);
    }

    protected override void SelectHero(int index)
    {
        base.SelectHero(index);
        m_starPos.SetNoStar(m_curHeroItem.m_eStar);
        m_starPos.SetStar(m_curHeroItem.m_sStar);
        m_tfLevel.text = "LV." + m_curHeroItem.m_level + "/" + m_curHeroItem.m_elevelByStar;
        BaseSingleSceneSingleton<HeroInfo>.GetInstance().RefreshView(m_curHeroItem);
    }

    private void HandleUpdateHeroItem(object obj)
    {
        ResetHero();
    }

    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateHeroItem", HandleUpdateHeroItem);
    }
}
