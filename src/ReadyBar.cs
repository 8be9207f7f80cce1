using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A boost row of the fight-ready panel: its name and price, its buy button and, once bought, the
/// bought mark. A bought boost goes into DataMgr's tool table, held until a battle uses it.
/// </summary>
public class ReadyBar : MonoBehaviour
{
    public Text m_tfName;
    public Text m_tfPrice;
    public GameObject m_btBuy;
    public GameObject m_goBought;
    /// <summary>The line under the row; the last row has none.</summary>
    public GameObject m_goLine;

    private SingleToolStoreInfo _info;

    public void InitView(SingleToolStoreInfo info, bool isLast)
    {
        _info = info;
        m_tfName.text = info.m_name;
        m_tfPrice.text = info.m_price.ToString();
        m_goLine.SetActive(!isLast);
        RefreshView();
    }

    public void OnClickBtBuy()
    {
        PlayerData playerData = BaseAllSceneSingleton<PlayerData>.GetInstance();
        if (playerData.m_toolIdList.Contains(_info.m_toolId))
        {
            return;
        }
        if (_info.m_costType == costType.diamond)
        {
            if (!GameTool.IsDiamondEnough(_info.m_price))
            {
                FastBuyBox.Create(ResURL.PREFAB_SHOP, BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond());
                return;
            }
            playerData.m_diamond -= _info.m_price;
        }
        else
        {
            if (playerData.m_coin < _info.m_price)
            {
                FastBuyBox.Create(ResURL.PREFAB_SHOP, BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestCoin());
                return;
            }
            playerData.m_coin -= _info.m_price;
        }
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.UpdateToolNum(_info.m_toolId, 1);
        RefreshView();
    }

    private void RefreshView()
    {
        bool isBought = BaseAllSceneSingleton<PlayerData>.GetInstance().m_toolIdList.Contains(_info.m_toolId);
        m_btBuy.SetActive(!isBought);
        m_goBought.SetActive(isBought);
    }
}
