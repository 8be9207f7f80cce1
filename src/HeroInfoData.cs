/// <summary>
/// What HeroInfo hands to the hero info panel: the hero, its level row and the texts of its talent
/// and two skills; m_canSetScroll (on unless the opener turns it off) lets the panel turn the scroll
/// back on when it closes.
/// </summary>
public class HeroInfoData
{
    public SingleHeroInfo m_heroInfo;
    public SingleHeroLevelInfo m_heroLevelInfo;
    public string m_talentDes;
    public string m_unlock_1;
    public string m_unlockDes_1;
    public string m_skill1Des;
    public string m_unlock_2;
    public string m_unlockDes_2;
    public string m_skill2Des;
    public bool m_canSetScroll = true;
}
