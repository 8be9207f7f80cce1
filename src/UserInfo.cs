using cn.bmob.io;

/// <summary>
/// The cloud-saved player row.
/// </summary>
public class UserInfo : BmobTable
{
    public BmobInt userCoin;
    public BmobInt userDiamond;
    public BmobInt userHeart;

    public UserInfo(string tableName) : base(tableName)
    {
    }
}
