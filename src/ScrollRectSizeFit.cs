/*
 * Lays out a vertical list of items under m_ctItem from the top down and resizes its own
 * RectTransform so its height reaches the last item plus a bottom gap. Init must run before
 * AddItem; Awake calls it, and the _inted flag makes later calls do nothing. AddItem places each
 * new item relative to the previous one. RemoveItem only drops a list entry and resizes, and
 * RefreshView re-runs the same layout over the stored list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollRectSizeFit : MonoBehaviour
{
    /// <summary>
    /// content
    /// </summary>
    public RectTransform m_ctItem;
    /// <summary>
    /// 单个item的高
    /// </summary>
    public float m_itemHeight;
    /// <summary>
    /// 自身宽
    /// </summary>
    public float m_sizeWidth;
    /// <summary>
    /// 顶部间隔
    /// </summary>
    public float m_gapTop = 10;
    /// <summary>
    /// 底部间隔
    /// </summary>
    public float m_gapBottom = 10;
    /// <summary>
    /// 间距
    /// </summary>
    public float m_gap = 5;

    List<GameObject> _goItemList;
    float _halfHeight;
    RectTransform _trfSize;
    /// <summary>
    /// Guards Init so the list and cached values are built only once.
    /// </summary>
    bool _inted = false;

    public List<GameObject> m_goItemList
    {
        get { return _goItemList; }
    }

    private void Awake()
    {
        Init();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        if (!_inted)
        {
            _trfSize = GetComponent<RectTransform>();
            _goItemList = new List<GameObject>();
            // Half height is cached once, so changing m_itemHeight after Init does not affect the
            // layout.
            _halfHeight = m_itemHeight / 2f;
            _inted = true;
        }
    }
    /// <summary>
    /// 添加UI
    /// </summary>
    public void AddItem(GameObject item)
    {
        if (item != null)
        {
            // 设置父对象决定层级
            item.transform.SetParent(m_ctItem.transform, false);

            // 布局item
            Vector3 pos;
            // Example with item height 100, gapTop 10, gap 5 and bottom gap 10: the first item
            // sits at y -60 and the size becomes 120.
            int length = _goItemList.Count;
            if (length == 0)
            {
                pos = new Vector3(0, (-_halfHeight) - m_gapTop, 0);
            }
            else
            {
                // Each step is height + gap - 20, so the second item lands at -60 - 100 - 5 + 20 =
                // -145 and the size becomes |-145 - 50 - 10| = 205.
                pos = new Vector3(0, _goItemList[length - 1].transform.localPosition.y - _halfHeight * 2 - m_gap + 20, 0);
            }
            item.transform.localPosition = pos;

            // 加到数组
            _goItemList.Add(item);

            // scroll自适应高度
            _trfSize.sizeDelta = new Vector2(m_sizeWidth, Mathf.Abs(_goItemList[_goItemList.Count - 1].transform.localPosition.y - _halfHeight - m_gapBottom));
        }
    }
    /// <summary>
    /// 刷新列表  从新测算每个元素的位置信息
    /// </summary>
    public void RefreshView()
    {
        // Positions are rebuilt into a fresh list, so each item is placed from the one just
        // placed, which closes gaps left by removals.
        List<GameObject> tempItemList = new List<GameObject>();

        foreach (GameObject item in _goItemList)
        {
            // 布局item
            Vector3 pos;
            int length = tempItemList.Count;
            if (length == 0)
            {
                pos = new Vector3(0, (-_halfHeight) - m_gapTop, 0);
            }
            else
            {
                pos = new Vector3(0, tempItemList[length - 1].transform.localPosition.y - _halfHeight * 2 - m_gap + 20, 0);
            }
            item.transform.localPosition = pos;

            // 加到数组
            tempItemList.Add(item);

            // scroll自适应高度
            _trfSize.sizeDelta = new Vector2(m_sizeWidth, Mathf.Abs(tempItemList[tempItemList.Count - 1].transform.localPosition.y - _halfHeight - m_gapBottom));
        }

        // The size is set inside the loop from the last placed item; an empty list leaves the size
        // unchanged.
        _goItemList = tempItemList;
    }
    /// <summary>
    /// 移除
    /// </summary>
    public void RemoveItem(int index)
    {
        if (index >= 0 && index < _goItemList.Count)
        {
            // The GameObject is neither destroyed nor moved here; RefreshView is what repositions
            // the remaining items.
            _goItemList.RemoveAt(index);
            // Removing index 0 returns before resizing; any other valid index leaves at least one
            // item for the last-item lookup.
            if (index == 0)
            {
                return;
            }
            // scroll自适应高度
            _trfSize.sizeDelta = new Vector2(m_sizeWidth, Mathf.Abs(_goItemList[_goItemList.Count - 1].transform.localPosition.y - _halfHeight - m_gapBottom));
        }
    }
}
