/// <summary>
/// A tip text and where it is shown.
/// </summary>
public class SingleTipInfo : BaseSingleInfo
{
    public string m_content;
    public TipUseRange m_useRange;
}
