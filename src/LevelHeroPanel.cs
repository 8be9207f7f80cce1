/// <summary>
/// The level map's hero panel: only its flag that another masked panel (the hero info panel) is
/// open is used by the scripts.
/// </summary>
public class LevelHeroPanel
{
    public static bool _openedOtherMask;
}
