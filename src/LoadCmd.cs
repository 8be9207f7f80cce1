/*
 * Holds a load kind with its requests. GetSingleLoadCmd fills m_req and the single-finish
 * callback, leaving m_reqList and m_dgtAllLoadFinish null. GetMutilLoadCmd fills m_reqList and
 * both callbacks.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A load queued in ResMgr: one request or a list of them, with their callbacks.
/// </summary>
public class LoadCmd
{
    /// <summary>
    /// Readers use m_type to tell whether m_req or m_reqList is filled.
    /// </summary>
    public enum LoadCmdType
    {
        LOAD_SINGLE,
        LOAD_MUTIL
    }

    public LoadCmdType m_type;
    public LoadRequest m_req;
    public List<LoadRequest> m_reqList;
    /// <summary>
    /// Both factories set this callback, while only a list command also carries m_dgtAllLoadFinish.
    /// </summary>
    public Action m_dgtSingleLoadFinish;
    public Action m_dgtAllLoadFinish;

    public static LoadCmd GetSingleLoadCmd(LoadRequest req, Action dgtSingleLoadFinish)
    {
        LoadCmd cmd = new LoadCmd();
        cmd.m_type = LoadCmdType.LOAD_SINGLE;
        cmd.m_req = req;
        cmd.m_dgtSingleLoadFinish = dgtSingleLoadFinish;
        return cmd;
    }

    public static LoadCmd GetMutilLoadCmd(List<LoadRequest> reqList, Action dgtSingleLoadFinish, Action dgtAllLoadFinish)
    {
        LoadCmd cmd = new LoadCmd();
        cmd.m_type = LoadCmdType.LOAD_MUTIL;
        cmd.m_reqList = reqList;
        cmd.m_dgtSingleLoadFinish = dgtSingleLoadFinish;
        cmd.m_dgtAllLoadFinish = dgtAllLoadFinish;
        return cmd;
    }
}
