using UnityEngine.UI;

/// <summary>
/// The shop ("shopPanel", opened on the tab of the ShopType it is given): a tab button for each
/// ShopType of the shop table ("tab_SHOP_COIN", ...) and, on the tab shown, a button for each of
/// its packs ("shop_N", N its id) with what it gives and its price. A pack paid with real money goes
/// to billing; any other opens the quick buy (FastBuyBox) that trades for it. Its button and the
/// back key close it.
/// </summary>
public class ShopPanel : BasePanel
{
    public Button m_tabTemplate;
    public Button m_itemTemplate;

    public override void Awake()
    {
        base.Awake();
        _dgtBackKey = OnClickBtClose;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        m_tabTemplate.gameObject.SetActive(false);
        m_itemTemplate.gameObject.SetActive(false);
        foreach (SingleShopInfo info in ConfigMgr.GetInstance().m_configParse.libShopInfo.m_infoList)
        {
            ShopType type = info.m_type;
            if (m_tabTemplate.transform.parent.Find("tab_" + type) == null)
            {
                Button tab = Instantiate(m_tabTemplate, m_tabTemplate.transform.parent);
                tab.gameObject.name = "tab_" + type;
                tab.gameObject.SetActive(true);
                tab.onClick.AddListener(() => ShowTab(type));
            }
            Button item = Instantiate(m_itemTemplate, m_itemTemplate.transform.parent);
            item.gameObject.name = "shop_" + info.m_id;
            item.GetComponent<Text>().text = info.m_number + "  " + GetPrice(info);
            SingleShopInfo pack = info;
            item.onClick.AddListener(() => Buy(pack));
        }
        ShowTab((ShopType)_data);
        // The home screen closed the door to open the shop.
        UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "open");
    }

    private void ShowTab(ShopType type)
    {
        foreach (SingleShopInfo info in ConfigMgr.GetInstance().m_configParse.libShopInfo.m_infoList)
        {
            m_itemTemplate.transform.parent.Find("shop_" + info.m_id).gameObject.SetActive(info.m_type == type);
        }
    }

    private string GetPrice(SingleShopInfo info)
    {
        switch ((BaseItemBar.CostType)info.m_costType)
        {
            case BaseItemBar.CostType.RMB:
                return "￥ " + info.m_cost;
            case BaseItemBar.CostType.DIAMOND:
                return "钻石 " + info.m_cost;
            default:
                return "金币 " + info.m_cost;
        }
    }

    private void Buy(SingleShopInfo info)
    {
        if ((BaseItemBar.CostType)info.m_costType == BaseItemBar.CostType.RMB)
        {
            PayData data = new PayData();
            data._payType = PayType.Pay_Shop;
            data._payId = info.m_id.ToString();
            MSGCenter.GetInstance().RunListener("PAY_REQUEST", data);
        }
        else
        {
            FastBuyBox.Create(ResURL.PREFAB_SHOP, info);
        }
    }

    public void OnClickBtClose()
    {
        if (!PanelMgr.GetInstance().m_havePrePanel)
        {
            PlayerData.GetInstance().m_canScroll = true;
        }
        UIMgr.GetInstance().DestroyPanel("shopPanel");
    }
}
