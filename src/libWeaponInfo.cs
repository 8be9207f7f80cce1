/// <summary>
/// The weapon table.
/// </summary>
public class libWeaponInfo : BaseLib<SingleWeaponInfo>
{
}
