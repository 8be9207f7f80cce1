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
