using UnityEngine.UI;

/// <summary>
/// The first-charge gift ("giftPanel"): the newbie gift of the gift table with its price; its buy
/// goes to billing through GiftMgr. Its button and the back key close it.
/// </summary>
public class GiftPanel : BasePanel
{
    private const int FIRST_CHARGE_GIFT_ID = 1;

    public Text m_txName;
    public Text m_txPrice;

    private SingleGiftInfo _info;

    public override void Awake()
    {
        base.Awake();
        _dgtBackKey = OnClickBtClose;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        _info = ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(FIRST_CHARGE_GIFT_ID);
        m_txName.text = _info.m_name;
        m_txPrice.text = "￥ " + _info.m_cost;
        // The home screen closed the door to open the gift.
        UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "open");
    }

    public void OnClickBtBuy()
    {
        PayData data = new PayData();
        data._payType = PayType.Pay_Gift;
        data._payId = _info.m_id.ToString();
        GiftMgr.GetInstance().SendBuyMsg(data);
    }

    public void OnClickBtClose()
    {
        if (!PanelMgr.GetInstance().m_havePrePanel)
        {
            PlayerData.GetInstance().m_canScroll = true;
        }
        UIMgr.GetInstance().DestroyPanel("giftPanel");
    }
}
