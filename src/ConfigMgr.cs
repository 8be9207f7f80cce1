using System;
using UnityEngine;

/// <summary>
/// Loads the config tables once (the json asset bundle in StreamingAssets) and keeps them parsed
/// in m_configParse.
/// </summary>
public class ConfigMgr : BaseAllSceneSingleton<ConfigMgr>
{
    public bool m_isLoadFinish;
    public ConfigParse m_configParse;

    public void LoadTable(Action<int> dgtSingleCfgLoadFinish, Action dgtAllCfgLoadFinish)
    {
        BaseAllSceneSingleton<ResMgr>.GetInstance().LoadTable(Application.streamingAssetsPath + "/", () =>
        {
            m_configParse = new ConfigParse();
            m_configParse.Parse(BaseAllSceneSingleton<ResMgr>.GetInstance().m_jsonDataDic, dgtSingleCfgLoadFinish);
            m_isLoadFinish = true;
            if (dgtAllCfgLoadFinish != null)
            {
                dgtAllCfgLoadFinish();
            }
        });
    }
}
