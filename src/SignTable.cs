/// <summary>
/// The kinds of records in DataMgr's sign table (what a record marks as signed: a gift bought,
/// an activity's rewards claimed).
/// </summary>
public enum SignTable
{
    GIFT,
    ACTIVITY
}
