using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The material bar of a level-up or star-up: each material needed with the count held against the
/// count needed. m_isEnough when every one is held; m_tipDataList holds the ones short, with the
/// diamonds that buy what is missing.
/// </summary>
public class HeroUpBar : MonoBehaviour
{
    public List<Text> m_tfNumList;

    public bool m_isEnough;
    public List<TipData> m_tipDataList = new List<TipData>();

    private List<HeroUpData> _dataList = new List<HeroUpData>();

    public void InitView(List<HeroUpData> dataList)
    {
        _dataList = dataList;
        RefreshView();
    }

    /// <summary>Reads the counts held again.</summary>
    public void RefreshView()
    {
        m_isEnough = true;
        m_tipDataList = new List<TipData>();
        for (int i = 0; i < _dataList.Count; i++)
        {
            HeroUpData data = _dataList[i];
            SingleItemInfo item = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(data.m_itemId);
            DBSingleMaterial dbInfo = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbMaterialLib.GetInfoById(data.m_itemId);
            if (dbInfo.m_num < data.m_needNum)
            {
                m_isEnough = false;
                TipData tip = new TipData();
                tip.m_name = item.m_name;
                tip.m_needNum = data.m_needNum;
                tip.m_totalCost = (data.m_needNum - dbInfo.m_num) * item.m_price;
                tip.m_dbInfo = dbInfo;
                m_tipDataList.Add(tip);
            }
            if (i < m_tfNumList.Count)
            {
                m_tfNumList[i].gameObject.SetActive(true);
                m_tfNumList[i].text = item.m_name + " " + dbInfo.m_num + "/" + data.m_needNum;
            }
        }
        for (int i = _dataList.Count; i < m_tfNumList.Count; i++)
        {
            m_tfNumList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>Takes the materials needed out of the database.</summary>
    public void RefreshDB()
    {
        foreach (HeroUpData data in _dataList)
        {
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbMaterialLib.GetInfoById(data.m_itemId).m_num -= data.m_needNum;
        }
    }

    /// <summary>Empties the bar.</summary>
    public void Reset()
    {
        InitView(new List<HeroUpData>());
    }
}
