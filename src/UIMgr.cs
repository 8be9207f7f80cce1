/*
 * Loads each UI prefab from Resources under UI_PATH and instantiates it at once. ShowPanel keeps
 * every panel both in a key map, for lookup and DestroyPanel, and in an order list, for
 * GetTopPanel and GetPanelCount; readers of the list first drop panels already destroyed. The
 * ShowPreIcon overloads all end in the last one, which calls dgtCreated and then dgtFinish. The
 * door is made once, then moved and raised on each ShowDoor, and its coroutine sends the closing
 * messages and updates m_stateName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows panels and UI pieces made from the prefabs under Prefab/ui/, keeps the shown panels by key,
/// and plays the scene-change door.
/// </summary>
public class UIMgr : BaseAllSceneSingleton<UIMgr>
{
    public const string UI_PATH = "Prefab/ui/";
    public const string UIName_fastBuyBox = "fastBuyBox";
    public const string UIName_heroInfoPanel = "heroInfoPanel";
    public const string UIName_unEnoughTipPanel = "unEnoughTipPanel";
    /// <summary>
    /// Real seconds, waited with WaitForSecondsRealtime, so a zero timeScale does not hold the
    /// door.
    /// </summary>
    private const float DOOR_TIME = 0.3f;

    /// <summary>
    /// The door's state: "open" or "close".
    /// </summary>
    public string m_stateName = "open";

    /// <summary>
    /// Reusing a key replaces this entry, while the earlier panel stays in _panelOrder.
    /// </summary>
    private Dictionary<string, BasePanel> _panels = new Dictionary<string, BasePanel>();
    private List<BasePanel> _panelOrder = new List<BasePanel>();
    private GameObject _door;

    public void ShowPanel(string name, Transform parent, object data = null, Action dgtAfterShow = null, bool isPlayAni = true, bool isPlaySound = true, string key = "")
    {
        // With no key the prefab name is the key, so ShowPanel("shopPanel", …) matches ShopPanel's
        // DestroyPanel("shopPanel").
        if (string.IsNullOrEmpty(key))
        {
            key = name;
        }
        GameObject go = Instantiate(Resources.Load(UI_PATH + name), parent) as GameObject;
        go.name = name;
        BasePanel panel = go.GetComponent<BasePanel>();
        panel.m_parent = parent == null ? null : parent.gameObject;
        // Set before panel.ShowUI below, which reads them; ShopPanel casts _data to its ShopType
        // tab.
        panel._data = data;
        panel._playEnterAct = isPlayAni;
        if (panel._needMask)
        {
            // The mask goes to the panel's sibling index, which pushes the panel one place up and
            // leaves the mask just behind it. dgtCreated runs before _dgtAfterLoadMask, so
            // m_goMask is already set then.
            ShowUI(ResID.UI_SCREEN_MASK, parent, null, panel._dgtAfterLoadMask, (GameObject mask) =>
            {
                panel.m_goMask = mask;
                mask.transform.SetSiblingIndex(go.transform.GetSiblingIndex());
            });
        }
        // Registered before ShowUI, so the panel can already be found by its key while it builds
        // itself.
        _panels[key] = panel;
        _panelOrder.Add(panel);
        if (isPlaySound)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.panel_PopIn));
        }
        panel.ShowUI();
        if (dgtAfterShow != null)
        {
            dgtAfterShow();
        }
    }

    public T GetUIByKe<T>(string key)
    {
        BasePanel panel;
        // Unity's null check here also catches a panel that was destroyed but is still in the map.
        if (_panels.TryGetValue(key, out panel) && panel != null)
        {
            return panel.GetComponent<T>();
        }
        return default(T);
    }

    public void DestroyPanel(string key)
    {
        BasePanel panel;
        if (_panels.TryGetValue(key, out panel))
        {
            // The key is dropped even when the object is already gone.
            _panels.Remove(key);
            _panelOrder.Remove(panel);
            if (panel != null)
            {
                Destroy(panel.gameObject);
            }
        }
    }

    /// <summary>
    /// The panel shown last that is still open.
    /// </summary>
    public BasePanel GetTopPanel()
    {
        // Destroyed panels are pruned; inactive ones stay in the list but are skipped.
        _panelOrder.RemoveAll(p => p == null);
        for (int i = _panelOrder.Count - 1; i >= 0; i--)
        {
            if (_panelOrder[i].gameObject.activeInHierarchy)
            {
                return _panelOrder[i];
            }
        }
        return null;
    }

    public int GetPanelCount()
    {
        _panelOrder.RemoveAll(p => p == null);
        return _panelOrder.Count;
    }

    public void ShowUI(string name, Transform parent, object data, Action dgtAfterLoad, Action<GameObject> dgtCreated)
    {
        GameObject go = Instantiate(Resources.Load(UI_PATH + name), parent) as GameObject;
        go.name = name;
        BaseUI ui = go.GetComponent<BaseUI>();
        if (ui != null)
        {
            ui._data = data;
            ui.ShowUI();
        }
        if (dgtCreated != null)
        {
            dgtCreated(go);
        }
        if (dgtAfterLoad != null)
        {
            dgtAfterLoad();
        }
    }

    /// <summary>
    /// Makes the requested icon prefab under parent.
    /// </summary>
    public void ShowPreIcon(LoadRequest req, Transform parent, Action dgtFinish = null, float scale = 1)
    {
        // The scale goes to all three axes: 0.5 gives (0.5, 0.5, 0.5).
        ShowPreIcon(req, parent, dgtFinish, (GameObject go) => { go.transform.localScale = Vector3.one * scale; });
    }

    public void ShowPreIcon(LoadRequest req, Transform parent, Action dgtFinish, Action<GameObject> dgtCreated)
    {
        ShowPreIcon(req, parent, (GameObject go) => { if (dgtFinish != null) dgtFinish(); }, dgtCreated);
    }

    /// <summary>dgtCreated gets the new icon first, then dgtFinish.</summary>
    public void ShowPreIcon(LoadRequest req, Transform parent, Action<GameObject> dgtFinish, Action<GameObject> dgtCreated)
    {
        // The object takes req.m_id as its name; ShowBar passes the bare resource id.
        GameObject go = Instantiate(Resources.Load(req.m_url), parent) as GameObject;
        go.name = req.m_id;
        if (dgtCreated != null)
        {
            dgtCreated(go);
        }
        if (dgtFinish != null)
        {
            dgtFinish(go);
        }
    }

    /// <summary>
    /// Closes or opens the door over parent, after delay seconds; dgtFinish runs when it is done.
    /// </summary>
    public void ShowDoor(Transform parent, string state, Action dgtFinish = null, float delay = 0)
    {
        // Made under the first parent given; later calls move it, keeping its local transform,
        // unless parent is null.
        if (_door == null)
        {
            _door = Instantiate(Resources.Load(UI_PATH + "door"), parent) as GameObject;
            _door.name = "door";
        }
        else if (parent != null)
        {
            _door.transform.SetParent(parent, false);
        }
        // Last sibling draws above the rest of parent's children.
        _door.transform.SetAsLastSibling();
        // Each call runs its own coroutine, so overlapping calls each set m_stateName when they
        // end.
        StartCoroutine(PlayDoor(state, dgtFinish, delay));
    }

    private IEnumerator PlayDoor(string state, Action dgtFinish, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        if (state == "close")
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("doorStartClose");
        }
        yield return new WaitForSecondsRealtime(DOOR_TIME);
        // Changes only after DOOR_TIME, so during the animation it still holds the earlier state.
        m_stateName = state;
        if (state == "close")
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("doorClosed");
        }
        if (dgtFinish != null)
        {
            dgtFinish();
        }
    }
}
