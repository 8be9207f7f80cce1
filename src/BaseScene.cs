using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The root script of a scene: it becomes SceneMgr's current scene, the back key goes to the top
/// panel's handler, else to the scene's, and the top bar shows the coins, diamonds and stamina with
/// + buttons to buy them.
/// </summary>
public class BaseScene<T> : BaseSingleSceneSingleton<T> where T : BaseScene<T>
{
    public Text m_txGold;
    public Text m_txDiamond;
    public Text m_txPower;

    protected Action _dgtBackKey;

    public override void Awake()
    {
        base.Awake();
        BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene = gameObject;
    }

    public override void Update()
    {
        base.Update();
        PlayerData playerData = BaseAllSceneSingleton<PlayerData>.GetInstance();
        m_txGold.text = playerData.m_coin.ToString();
        m_txDiamond.text = playerData.m_diamond.ToString();
        m_txPower.text = playerData.m_power.ToString();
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
