using System.Collections.Generic;
using System;
using UnityEngine;
#region UnityEditor
#if UNITY_EDITOR
using UnityEditor;
#endif
#endregion

public class ResMgr : BaseAllSceneSingleton<ResMgr>
{
    /// <summary>
    /// 资源加载器
    /// </summary>
    private ResLoader _resLoader;

    /// <summary>
    /// 指令列表
    /// </summary>
    private List<LoadCmd> _cmdList;


    public override void Awake()
    {
        base.Awake();
        _resLoader = new ResLoader();
        _cmdList = new List<LoadCmd>();
    }

    public override void Update()
    {
        base.Update();
        if (_cmdList.Count > 0)
        {
            LoadCmd cmd = _cmdList[0];
            _cmdList.RemoveAt(0);

            switch (cmd.m_type)
            {
                case LoadCmd.LoadCmdType.LOAD_SINGLE:
                    _resLoader.LoadSingleRes(cmd.m_req, cmd.m_dgtSingleLoadFinish);
                    break;
                case LoadCmd.LoadCmdType.LOAD_MUTIL:
                    _resLoader.LoadMutilRes(cmd.m_reqList, cmd.m_dgtSingleLoadFinish, cmd.m_dgtAllLoadFinish);
                    break;
                default:
                    break;
            }

        }
    }

    public void LoadSingleRes(LoadRequest req, Action dgtSingleLoadFinish = null)
    {
        LoadCmd cmd = LoadCmd.GetSingleLoadCmd(req, dgtSingleLoadFinish);
        _cmdList.Add(cmd);
    }

    public void LoadMutilRes(List<LoadRequest> reqList, Action dgtSingleLoadFinish = null, Action dgtAllLoadFinish = null)
    {
        LoadCmd cmd = LoadCmd.GetMutilLoadCmd(reqList, dgtSingleLoadFinish, dgtAllLoadFinish);
        _cmdList.Add(cmd);
    }

    public void LoadTable(string path, Action dgtAllResLoadFinish = null)
    {
        TableJsonLoader.GetInstance().LoadAssetbundle(path, dgtAllResLoadFinish);
    }

    public Dictionary<string, MyJson.JsonNode_Array> m_jsonDataDic
    {
        get { return TableJsonLoader.GetInstance().m_jsonDataDic; }
    }


    public UnityEngine.Object GetResFromMemory(string id)
    {
        UnityEngine.Object obj = null;
        if (_resLoader.m_resDic.ContainsKey(id))
            obj = _resLoader.m_resDic[id];
        else
            GameLog.GLogWarning(this, "get resource failed, id: " + id);
        return obj;
    }

    public void UnloadSingleRes(string id)
    {
        if (_resLoader.m_resDic.ContainsKey(id))
        {
            Resources.UnloadAsset(_resLoader.m_resDic[id]);
            _resLoader.m_resDic.Remove(id);
        }
    }

    public void UnloadResByScene(string name)
    {
        List<LoadRequest> tgtList = new List<LoadRequest>();

        //  CLEAR REF
        foreach (LoadRequest req in tgtList)
        {
            if (_resLoader.m_resDic.ContainsKey(req.m_id))
            {
                _resLoader.m_resDic.Remove(req.m_id);
            }
        }

        //  CLEAR MEMO
        Resources.UnloadUnusedAssets();
    }

    public void ClearResRef()
    {
        _resLoader.m_resDic.Clear();
    }
}
