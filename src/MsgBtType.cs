/// <summary>
/// The button a MsgBox shows; the value is the index of the button in MsgBox.m_btList.
/// </summary>
public enum MsgBtType
{
    bt_sure,
    bt_call
}
