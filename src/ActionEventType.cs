/// <summary>
/// When a skill effect fires: at the start of the battle, at the hero's death, when the hero is
/// hurt, or none of these (a buff, or a weapon's tap skill).
/// </summary>
public enum ActionEventType
{
    None,
    Start,
    Die,
    Hurt
}
