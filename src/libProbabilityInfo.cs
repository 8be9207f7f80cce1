using System.Collections.Generic;

/// <summary>
/// The draw table, a row a star.
/// </summary>
public class libProbabilityInfo : BaseLib<SingleProbabilityInfo>
{
    public List<int> GetThreeStarWeaponIdList()
    {
        return GetInfoByID(3).m_weaponIdList;
    }

    public List<int> GetFiveStarWeaponIdList()
    {
        return GetInfoByID(5).m_weaponIdList;
    }
}
