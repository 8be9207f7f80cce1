/// <summary>
/// A row of DataMgr's gift table: an active time-limited gift.
/// </summary>
public class DBSingleGift
{
    /// <summary>The gift's config id.</summary>
    public int m_id;
    /// <summary>When the gift started, as Convert.ToDateTime reads it ("yyyy-MM-dd HH:mm:ss").</summary>
    public string m_startTime;
}
