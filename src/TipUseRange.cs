/// <summary>
/// Where a tip is shown.
/// </summary>
public enum TipUseRange
{
    tip_loading,
    tip_ready
}
