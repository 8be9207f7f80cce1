using System.Collections.Generic;

/// <summary>
/// The cards a level's end may deal: the items (materials) one of which the player turns up.
/// </summary>
public class SingleCardGroupInfo : BaseSingleInfo
{
    public List<int> m_cards;
}
