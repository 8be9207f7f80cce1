using System;
using System.Collections.Generic;
using UnityEngine;
#region UnityEditor
#if UNITY_EDITOR
using UnityEditor;
#endif
#endregion

public class TableJsonLoader : BaseAllSceneSingleton<TableJsonLoader>
{
    public Dictionary<string, MyJson.JsonNode_Array> m_jsonDataDic; 

   
    protected Action _dgtAllResLoadFinish;

    public void LoadAssetbundle(string path, Action dgtAllResLoadFinish = null)
    {
        m_jsonDataDic = new Dictionary<string, MyJson.JsonNode_Array>();
        _dgtAllResLoadFinish = dgtAllResLoadFinish;

        StartCoroutine(LoadText(path));
    }

    private System.Collections.IEnumerator LoadText(string path)
    {
        GameLog.Glog(this, path );
        WWW loader = new WWW(path + "json.assetbundle");
        yield return loader;
        if (loader.error != null)
        {
            GameLog.Glog(this, "----------------" + loader.error);
        }
        UnityEngine.Object[] objArr = loader.assetBundle.LoadAllAssets(typeof(TextAsset));
        foreach (UnityEngine.Object obj in objArr)
        {
            TextAsset ta = obj as TextAsset;
            MyJson.JsonNode_Array jsonData = MyJson.Parse(ta.text) as MyJson.JsonNode_Array;
            m_jsonDataDic.Add(ta.name, jsonData);
        }
        loader.assetBundle.Unload(false);



        GameLog.Glog(this, "===json load completed===");
        if (_dgtAllResLoadFinish != null)
        {
            _dgtAllResLoadFinish();
        }

     
    }
}
