/// <summary>
/// What SHOW_TOOLBAR carries: the tool's name and where it shows.
/// </summary>
public class ToolBarData
{
    public string name;
    public float x;
    public float y;
}
