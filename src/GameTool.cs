using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers the scripts share.
/// </summary>
public class GameTool
{
    /// <summary>
    /// Makes the prefab folder + resId under parent; dgtCreated gets the new object.
    /// </summary>
    public static void AddPrefab(string resId, string folder, Transform parent, Action<GameObject> dgtCreated = null)
    {
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load(folder + resId), parent) as GameObject;
        if (dgtCreated != null)
        {
            dgtCreated(go);
        }
    }

    /// <summary>Destroys every child of parent.</summary>
    public static void ClearParent(Transform parent)
    {
        foreach (Transform child in parent)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// The value under key in the effect's "key:value,key:value" list, string.Empty when absent.
    /// </summary>
    public static string GetSkillEffectValue(SingleSkillEffectInfo effect, string key)
    {
        foreach (string pair in effect.m_value.Split(','))
        {
            string[] kv = pair.Split(':');
            if (kv.Length == 2 && kv[0].Trim() == key)
            {
                return kv[1].Trim();
            }
        }
        return string.Empty;
    }

    /// <summary>The level of that number is passed.</summary>
    public static bool IsLvelPass(int levelName)
    {
        return BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.IsPassLevelByName(levelName);
    }

    public static bool IsPowerEnough(int cost)
    {
        return BaseAllSceneSingleton<PlayerData>.GetInstance().m_power >= cost;
    }

    /// <summary>The config id of the level of that number (910000 + number).</summary>
    public static int GetLevelIdByName(string levelName)
    {
        return 910000 + int.Parse(levelName);
    }

    public static bool IsDiamondEnough(int cost)
    {
        return BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond >= cost;
    }

    public static LoadRequest GetLoadRequest(string id, string url, string belong = null)
    {
        return new LoadRequest(id, url, belong);
    }

    /// <summary>
    /// The resources a scene reads from ResMgr's memory: the level maps of SelectLevel.
    /// </summary>
    public static List<LoadRequest> GetLoadRequestList(string sceneName)
    {
        List<LoadRequest> list = new List<LoadRequest>();
        if (sceneName == "SelectLevel")
        {
            foreach (string id in new string[] { ResID.MAP_LEVEL_001, ResID.MAP_LEVEL_002, ResID.MAP_LEVEL_003, ResID.MAP_LEVEL_004 })
            {
                list.Add(new LoadRequest(id, "Prefab/map/" + id, sceneName));
            }
        }
        return list;
    }
}
