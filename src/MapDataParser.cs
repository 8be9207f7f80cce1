/*
 * A lazily created instance collects map ids in maps. LoadXML parses each one into m_mapDataList
 * in the same order, then notifies listeners. LoadXML appends, so a second call without Reset adds
 * the documents again.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads the XML of the maps the next battle runs (Resources Map/&lt;id&gt;), then announces
/// MsgID.MapDataParsed.
/// </summary>
public class MapDataParser
{
    private static MapDataParser _instance;

    public List<int> maps = new List<int>();
    public List<XmlDocument> m_mapDataList = new List<XmlDocument>();

    public static MapDataParser Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MapDataParser();
            }
            return _instance;
        }
    }

    public void Reset()
    {
        maps.Clear();
        m_mapDataList.Clear();
    }

    public void LoadXML()
    {
        foreach (int id in maps)
        {
            TextAsset ta = Resources.Load<TextAsset>("Map/" + id);
            // An id with no asset is logged and skipped, so m_mapDataList can be shorter than
            // maps.
            if (ta == null)
            {
                GameLog.GLogWarning(this, "map not found: " + id);
                continue;
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(ta.text);
            m_mapDataList.Add(doc);
        }
        // The message is sent even when no map loaded.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MsgID.MapDataParsed);
    }
}
