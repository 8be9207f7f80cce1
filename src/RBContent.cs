/*
 * Builds one ReadyBar row per tool entry by cloning the hidden template m_bar and adding each
 * clone to the size-fitting scroll content. Only the last row gets true in InitView.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RBContent : MonoBehaviour {

    public ReadyBar m_bar;
    public ScrollRectSizeFit m_sizeFit;

    void Awake()
    {
        // The template stays hidden so that only its clones show.
        m_bar.gameObject.SetActive(false);
    }

    public void InitView(List<SingleToolStoreInfo> list)
    {
        int nCount = list.Count;
        for (int i = 0; i < nCount; i++)
        {
            GameObject go = GameObject.Instantiate(m_bar.gameObject);
            go.name = "itemBar_" + i;
            ReadyBar item = go.GetComponent<ReadyBar>();
            m_sizeFit.AddItem(go);
            go.SetActive(true);
            if (i == (nCount - 1))
            {
                item.InitView(list[i], true);
            }
            else
            {
                item.InitView(list[i], false);
            }
        }
    }
}
