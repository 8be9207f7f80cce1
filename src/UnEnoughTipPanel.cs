/*
 * Offers to buy missing materials with diamonds. ShowUI reads a dictionary with "list", "tfTop"
 * and "tfMid" entries, and InitView appends each item's needed count and name to the top text
 * while summing their costs. Buying either spends the diamonds, writes the needed counts into each
 * item's database record and broadcasts the change before closing, or opens the quick diamond
 * purchase box.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnEnoughTipPanel : BasePanel 
{
    public Text m_tfTop;
    public Text m_tfMid;
    public Text m_tfCost;

    List<TipData> _dataList;
    int _totalCost;

    string _strTop = string.Empty;
    string _strMid = string.Empty;

    public override void Awake()
    {
        base.Awake();
        _needMask = true;
    }

    public override void ShowUI()
    {
        base.ShowUI();

        Dictionary<string, object> dic = _data as Dictionary<string, object>;
        _dataList = dic["list"] as List<TipData>;
        _strTop = (string)dic["tfTop"];
        _strMid = (string)dic["tfMid"];

        InitView();
    }

    void InitView()
    {
        string tfTop = _strTop;
        m_tfMid.text = _strMid;

        for (int i = 0; i < _dataList.Count; i++)
        {
            TipData info = _dataList[i];
            // The first item follows a colon and later ones a comma, e.g. "X: 2个A,3个B".
            if (i == 0)
            {
                tfTop += ": " + info.m_needNum + "个" + info.m_name;
            }
            else
            {
                tfTop += "," + info.m_needNum + "个" + info.m_name;
            }
            _totalCost += info.m_totalCost;
        }
        m_tfTop.text = tfTop;
        m_tfCost.text = "x" + _totalCost;
    }

    public void OnClickBtBuy()
    {
        if (GameTool.IsDiamondEnough(_totalCost))
        {
            // TDGA
            if (_strTop == "角色升级还需要")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("英雄升级时材料不够弹出材料购买", "类型", "购买成功");
            }

            BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= _totalCost;

            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
            foreach (TipData d in _dataList)
            {
                // Each record's count is set to exactly the needed amount, between OpenDB and
                // CloseDB.
                d.m_dbInfo.m_num = d.m_needNum;
            }
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();

            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MsgID.dbChangeByMaterial);

            OnClickBtClose();
        }
        else
        {
            // 砖石不足快捷购买
            SingleShopInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
            FastBuyBox.Create("Prefab/shop/", info, UIMgr.UIName_fastBuyBox);

            // Set after Create; whereInto is reached through the type name, so it is a static
            // member of FastBuyBox.
            FastBuyBox.whereInto = "材料购买砖石不足";
        }
    }

    public void OnClickBtClose()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel(UIMgr.UIName_unEnoughTipPanel);
        GameObject.Destroy(m_goMask);
    }
}
