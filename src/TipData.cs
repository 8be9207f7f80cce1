/// <summary>
/// A material short for a level-up or star-up: its name, the count needed, its database row and
/// the diamonds that buy what is missing.
/// </summary>
public class TipData
{
    public string m_name;
    public int m_needNum;
    public int m_totalCost;
    public DBSingleMaterial m_dbInfo;
}
