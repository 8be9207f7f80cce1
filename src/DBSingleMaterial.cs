/// <summary>
/// A row of DataMgr's material table: the count held of one material. Setting m_num writes the row.
/// </summary>
public class DBSingleMaterial
{
    /// <summary>The material's item id.</summary>
    public int m_id;

    private int _num;

    public DBSingleMaterial(int id, int num)
    {
        m_id = id;
        _num = num;
    }

    public int m_num
    {
        get { return _num; }
        set
        {
            _num = value;
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbMaterialLib.UpdateSingleInfo(this);
        }
    }
}
