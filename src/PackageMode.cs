using cn.bmob.io;

/// <summary>
/// The cloud row of the package settings.
/// </summary>
public class PackageMode : BmobTable
{
    public string levelstr;

    public PackageMode(string tableName) : base(tableName)
    {
    }
}
