/*
 * InitView clones the hidden template once for each hero row. ResetHero then centres the item
 * whose id matches the fighting hero saved in PlayerData. SelectHero lays out every item relative
 * to the chosen index and moves the animation to it. Update turns a press and release into a move
 * of one step, held at both ends.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hero carousel of the home screen: one HeroItem per hero of the hero table; a drag moves to
/// the next or previous hero and makes it the fighting hero.
/// </summary>
public class HeroScroll : MonoBehaviour
{
    /// <summary>
    /// This is the horizontal gap between neighbours. With index 2 centred, item 0 sits at x -1200
    /// and item 3 at x 600.
    /// </summary>
    private const float ITEM_SPACE = 600;
    /// <summary>
    /// This is the horizontal travel in screen pixels needed between press and release. A shorter
    /// release changes nothing.
    /// </summary>
    private const float DRAG_DISTANCE = 50;

    public HeroItem m_itemTemplate;
    public Transform m_content;
    public HeroItem m_curHeroItem { get; private set; }

    private List<HeroItem> _itemList = new List<HeroItem>();
    private int _curIndex;
    private Vector3 _v3Down;
    private bool _isPressed;

    public void InitView()
    {
        m_itemTemplate.gameObject.SetActive(false);
        foreach (SingleHeroInfo info in BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.m_infoList)
        {
            HeroItem item = Instantiate(m_itemTemplate, m_content);
            item.gameObject.SetActive(true);
            item.SetData(info);
            _itemList.Add(item);
        }
        ResetHero();
    }

    /// <summary>
    /// Centres the fighting hero.
    /// </summary>
    public void ResetHero()
    {
        int heroId = BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId;
        int index = _itemList.FindIndex(item => item.m_heroInfo.m_id == heroId);
        // FindIndex returns -1 when no item has the saved id, so the first hero is centred
        // instead.
        SelectHero(index < 0 ? 0 : index);
    }

    protected virtual void SelectHero(int index)
    {
        // On the first call there is no centred item yet, so there is nothing to stop.
        if (m_curHeroItem != null)
        {
            m_curHeroItem.StopAni();
        }
        _curIndex = index;
        for (int i = 0; i < _itemList.Count; i++)
        {
            _itemList[i].transform.localPosition = new Vector3((i - index) * ITEM_SPACE, 0, 0);
        }
        m_curHeroItem = _itemList[index];
        m_curHeroItem.ResetView();
        m_curHeroItem.PlayAni();
        m_curHeroItem.SaveSelectedHeroId();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _v3Down = Input.mousePosition;
            _isPressed = true;
        }
        // The _isPressed check means a release counts only after a press this component saw.
        if (_isPressed && Input.GetMouseButtonUp(0))
        {
            _isPressed = false;
            if (!BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll || _itemList.Count == 0)
            {
                return;
            }
            float dx = Input.mousePosition.x - _v3Down.x;
            // A leftward drag (dx -80) moves to the next hero. The index checks stop at either end
            // without wrapping.
            if (dx <= -DRAG_DISTANCE && _curIndex < _itemList.Count - 1)
            {
                SelectHero(_curIndex + 1);
            }
            else if (dx >= DRAG_DISTANCE && _curIndex > 0)
            {
                SelectHero(_curIndex - 1);
            }
        }
    }
}
