/// <summary>
/// A weapon; its prefab under Prefab/weapon/.
/// </summary>
public class SingleWeaponInfo : BaseSingleInfo
{
    public string m_resId;
}
