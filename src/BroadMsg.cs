using cn.bmob.io;

/// <summary>
/// The cloud row of broadcast and share texts.
/// </summary>
public class BroadMsg : BmobTable
{
    public string txt;
    public string desc;
    public string title;
    public string url;
    public int cd;
    public int limit;

    public BroadMsg(string tableName) : base(tableName)
    {
    }
}
