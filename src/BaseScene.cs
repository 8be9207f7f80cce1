using System;
using UnityEngine;

/// <summary>
/// The root script of a scene: it becomes SceneMgr's current scene, and the back key goes to the
/// top panel's handler, else to the scene's.
/// </summary>
public class BaseScene<T> : BaseSingleSceneSingleton<T> where T : BaseScene<T>
{
    protected Action _dgtBackKey;

    public override void Awake()
    {
        base.Awake();
        BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene = gameObject;
    }

    public override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape) && BaseAllSceneSingleton<UIMgr>.GetInstance().m_stateName != "close")
        {
            BasePanel top = BaseAllSceneSingleton<UIMgr>.GetInstance().GetTopPanel();
            if (top != null)
            {
                if (top._dgtBackKey != null)
                {
                    top._dgtBackKey();
                }
            }
            else if (_dgtBackKey != null)
            {
                _dgtBackKey();
            }
        }
    }

    /// <summary>
    /// The top bar's + buttons open the quick buy of stamina, coins or diamonds.
    /// </summary>
    public void OnClickBtPlusPower()
    {
        FastBuyBox.Create(ResURL.PREFAB_SHOP, BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestPower());
    }

    public void OnClickBtPlusGold()
    {
        FastBuyBox.Create(ResURL.PREFAB_SHOP, BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestCoin());
    }

    public void OnClickBtPlusDiamond()
    {
        FastBuyBox.Create(ResURL.PREFAB_SHOP, BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond());
    }
}
