using UnityEngine;

/// <summary>
/// The scroll of the level map. SelectLevel's m_mapList holds a window of chapter maps, the
/// centred one at index 1; a drag down moves to the next chapter and a drag up to the previous
/// one, loading the map beyond through SelectLevel.LoadMap. After a win the sign of the centred
/// map moves on to the level to play, then the fight-ready panel opens as SelectLevel asks.
/// </summary>
public class MapControl : MonoBehaviour
{
    private const float MAP_HEIGHT = 1280;
    private const float DRAG_DISTANCE = 50;

    /// <summary>A press on the map has started (SelectLevel's pointer-down trigger).</summary>
    public bool m_triggerOn;

    private Vector3 _v3Down;
    private bool _isPressed;

    public void InitMaps()
    {
        LayoutMaps();
    }

    /// <summary>Moves the sign on to the level to play over tenths seconds.</summary>
    public void AutoMoveAfterWin(int tenths)
    {
        LevelMap map = BaseSingleSceneSingleton<SelectLevel>.GetInstance().m_mapList[1];
        map.MoveSignToCurLevel(tenths / 10f, () =>
        {
            m_triggerOn = false;
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canAutoMoveMap = false;
            BaseSingleSceneSingleton<SelectLevel>.GetInstance().AutoOpenReadyPanel();
        });
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _v3Down = Input.mousePosition;
            _isPressed = true;
        }
        if (_isPressed && Input.GetMouseButtonUp(0))
        {
            _isPressed = false;
            m_triggerOn = false;
            if (!BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll)
            {
                return;
            }
            float dy = Input.mousePosition.y - _v3Down.y;
            if (dy <= -DRAG_DISTANCE)
            {
                MoveMap(true);
            }
            else if (dy >= DRAG_DISTANCE)
            {
                MoveMap(false);
            }
        }
    }

    private void MoveMap(bool toNext)
    {
        SelectLevel selectLevel = BaseSingleSceneSingleton<SelectLevel>.GetInstance();
        if (toNext)
        {
            LevelMap last = selectLevel.m_mapList[selectLevel.m_mapList.Count - 1];
            if (selectLevel.m_mapList[2] == null)
            {
                return;
            }
            selectLevel.LoadMap(last == null ? string.Empty : GetMapResId(last.m_index + 1), false, null);
        }
        else
        {
            LevelMap first = selectLevel.m_mapList[0];
            if (first == null)
            {
                return;
            }
            selectLevel.LoadMap(GetMapResId(first.m_index - 1), true, null);
        }
        selectLevel.m_curMapIndex = selectLevel.m_mapList[1].m_index;
        LayoutMaps();
    }

    /// <summary>Stacks the maps upwards, the centred one at 0, and titles the scene with its chapter.</summary>
    private void LayoutMaps()
    {
        var mapList = BaseSingleSceneSingleton<SelectLevel>.GetInstance().m_mapList;
        BaseSingleSceneSingleton<SelectLevel>.GetInstance().m_tfTitel.text = mapList[1].m_mapData.m_name;
        for (int i = 0; i < mapList.Count; i++)
        {
            if (mapList[i] != null)
            {
                mapList[i].transform.localPosition = new Vector3(0, (i - 1) * MAP_HEIGHT, 0);
            }
        }
    }

    /// <summary>The map prefab's id, numbered from 1 on three digits as SelectLevel loads them.</summary>
    private static string GetMapResId(int index)
    {
        return index < 10 ? "levelMap00" + index : "levelMap0" + index;
    }
}
