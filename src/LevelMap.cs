using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A chapter's map on the level map (the levelMap00N prefabs): a point per level of the chapter,
/// named "point_N" and showing its number, passed levels marked and the levels beyond the one to
/// play grayed. A tap on a passed point or on the one to play opens the fight-ready panel for it.
/// m_levelSign stands on the level to play.
/// </summary>
public class LevelMap : MonoBehaviour
{
    private const float POINT_GAP = 200;
    /// <summary>A level's point id is this plus the level number (910001 is level 1).</summary>
    private const int LEVEL_POINT_BASE = 910000;

    public Button m_btPointTemplate;
    public LevelSign m_levelSign;

    /// <summary>The chapter's map index (see libChapterInfo).</summary>
    [HideInInspector]
    public int m_index;
    [HideInInspector]
    public SingleChapterInfo m_mapData;

    private Dictionary<int, Button> _pointDic = new Dictionary<int, Button>();

    public void InitMap(SingleChapterInfo data)
    {
        m_mapData = data;
        m_index = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.m_infoList.IndexOf(data) + 1;
        m_btPointTemplate.gameObject.SetActive(false);
        int curLevel = GetCurLevel();
        for (int i = 0; i < data.m_levelList.Count; i++)
        {
            int levelName = data.m_levelList[i];
            Button point = Instantiate(m_btPointTemplate, transform);
            point.gameObject.name = "point_" + levelName;
            point.gameObject.SetActive(true);
            point.transform.localPosition = new Vector3(0, i * POINT_GAP, 0);
            bool isPass = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.IsPassLevelByName(levelName);
            point.GetComponent<Text>().text = isPass ? levelName + " 已通关" : levelName.ToString();
            if (!isPass && levelName != curLevel)
            {
                point.interactable = false;
                point.GetComponent<Image>().material = new Material(Shader.Find("Hidden/Gray"));
            }
            point.onClick.AddListener(() => OpenReadyPanelByPointId(levelName.ToString()));
            _pointDic[levelName] = point;
        }

        // After a win the sign starts on the level just won and moves on (MoveSignToCurLevel).
        int signLevel = BaseAllSceneSingleton<PlayerData>.GetInstance().m_canAutoMoveMap ? curLevel - 1 : curLevel;
        if (_pointDic.ContainsKey(signLevel))
        {
            m_levelSign.transform.localPosition = _pointDic[signLevel].transform.localPosition;
            m_levelSign.PlayAni();
        }
        else if (!_pointDic.ContainsKey(curLevel))
        {
            m_levelSign.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the fight-ready panel for the level (its number as text) when it is on this map and
    /// passed or the one to play.
    /// </summary>
    public void OpenReadyPanelByPointId(string pointId)
    {
        Button point;
        if (!_pointDic.TryGetValue(int.Parse(pointId), out point) || !point.interactable)
        {
            return;
        }
        PlayerData playerData = BaseAllSceneSingleton<PlayerData>.GetInstance();
        playerData.m_curClickPointName = int.Parse(pointId);
        playerData.m_canScroll = false;
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("pointData", new PointData(playerData.m_curClickPointName));
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("fightReadyPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, data);
    }

    /// <summary>Moves the sign onto the level to play over duration seconds, then runs dgtEnd.</summary>
    public void MoveSignToCurLevel(float duration, Action dgtEnd)
    {
        Button point;
        if (!_pointDic.TryGetValue(GetCurLevel(), out point))
        {
            dgtEnd();
            return;
        }
        m_levelSign.gameObject.SetActive(true);
        m_levelSign.StartMove(point.transform.position, dgtEnd, duration);
    }

    /// <summary>The number of the level to play: the saved current point's, the first for a new save.</summary>
    private int GetCurLevel()
    {
        return Math.Max(BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("curLevelPoint") - LEVEL_POINT_BASE, 1);
    }
}
