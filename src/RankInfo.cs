using cn.bmob.io;

/// <summary>
/// A row of the cloud's endless ranking: a player's name and best endless score.
/// </summary>
public class RankInfo : BmobTable
{
    public const string TABLE_NAME = "RankInfo";

    public string userName;
    public int score;

    public RankInfo() : base(TABLE_NAME)
    {
    }
}
