using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cards a won level deals (SetData: the items of its card group). A tap on a card turns up one
/// of the items, at random, and gives it; the close hands on to the next end reward
/// (BATTLE_END_REWARD_OVER).
/// </summary>
public class CardGroupPanel : MonoBehaviour
{
    public Text m_tfReward;

    private List<int> _cards;
    private bool _turned;

    public void SetData(List<int> cards)
    {
        _cards = cards;
        _turned = false;
        m_tfReward.text = string.Empty;
    }

    public void OnClickCard()
    {
        if (_turned)
        {
            return;
        }
        _turned = true;
        int itemId = _cards[Random.Range(0, _cards.Count)];
        BaseAllSceneSingleton<PlayerData>.GetInstance().AddMaterialToDB(itemId);
        m_tfReward.text = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(itemId).m_name;
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("BATTLE_END_REWARD_OVER", null);
    }
}
