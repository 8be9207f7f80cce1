/// <summary>
/// A record of DataMgr's sign table: whether one record (a gift of SignTable.GIFT, ...) is signed.
/// Setting m_isSigned writes the record.
/// </summary>
public class DBSingleSign
{
    private SignTable _table;
    private int _id;
    private bool _isSigned;

    public DBSingleSign(SignTable table, int id, bool isSigned)
    {
        _table = table;
        _id = id;
        _isSigned = isSigned;
    }

    public bool m_isSigned
    {
        get { return _isSigned; }
        set
        {
            _isSigned = value;
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbSignLib.UpdateSingleInfo(_table, _id, _isSigned);
        }
    }
}
