/// <summary>
/// The buttons that carry a red-dot tip.
/// </summary>
public enum ButtonType
{
    bt_material,
    bt_boss,
    bt_lucky,
    bt_activity,
    bt_hero,
    bt_weapon
}
