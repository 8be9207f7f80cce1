using System.Collections.Generic;
using System;
using UnityEngine;
#region UnityEditor
#if UNITY_EDITOR
using UnityEditor;
#endif
#endregion

public class LoadRequest
{
    private string _id;
    private string _url;
    private string _belong;

    public LoadRequest(string id, string url, string belong = null)
    {
        _id = id;
        _url = url;
        _belong = belong;
    }

    public string m_id
    {
        get { return _id; }
        set { _id = value; }
    }

    public string m_url
    {
        get { return _url; }
    }

    public string m_belong
    {
        get { return _belong; }
    }
}

public class ResLoader
{
    public Dictionary<string, UnityEngine.Object> m_resDic;

    public ResLoader()
    {
        m_resDic = new Dictionary<string, UnityEngine.Object>();
    }

    //  加载单个资源
    public bool LoadSingleRes(LoadRequest req, Action dgtSingleLoadFinish = null)
    {
        //  非空判断
        if (req != null)
        {
            string id = req.m_id;
            string url = req.m_url;

            if (id == null || url == null)
            {
                GameLog.GLogWarning(this, "resource load failed, id or url is null");
                return false;
            }

            //  判断资源是否已经加载
            if (IsResLoaded(id))
            {
                GameLog.Glog(this, "resource has been loaded, id: " + id);
                if (dgtSingleLoadFinish != null)
                {
                    dgtSingleLoadFinish();
                }
                return true;
            }

            UnityEngine.Object obj = Resources.Load(url);

            if (obj != null)
            {
                m_resDic.Add(id, obj);
                if (dgtSingleLoadFinish != null)
                {
                    dgtSingleLoadFinish();
                }
                GameLog.Glog(this, "resource load successful, id: " + id);
                return true;
            }

            GameLog.Glog(this, "resource load failed, id: " + id);
            return false;
        }
        return false;
    }

    //  加载多个资源
    public void LoadMutilRes(List<LoadRequest> list, Action dgtSingleLoadFinish = null, Action dgtAllLoadFinish = null)
    {
        if (list != null)
        {
            foreach (LoadRequest req in list)
                LoadSingleRes(req, dgtSingleLoadFinish);
            if (dgtAllLoadFinish != null)
            {
                dgtAllLoadFinish();
            }
            GameLog.Glog(this, "mutilResources load successful");
        }
        else
        {
            GameLog.GLogWarning(this, "mutilResources load failed, loadRequest list is null");
        }
    }

    //  判断资源是否已经加载
    bool IsResLoaded(string id)
    {
        return m_resDic.ContainsKey(id) && m_resDic[id] != null;
    }

}
