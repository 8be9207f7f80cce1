/// <summary>
/// One row of a config table.
/// </summary>
public class BaseSingleInfo
{
    public int m_id;
}
