using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The endless ranking ("rankListPanel"): the cloud's ranking rows, best first, with the player's
/// best endless score placed among them ("我"); with no rows the list stays empty. Its button and
/// the back key close it.
/// </summary>
public class RankListPanel : BasePanel
{
    private const string PLAYER_NAME = "我";

    public Text m_itemTemplate;

    public override void Awake()
    {
        base.Awake();
        _dgtBackKey = OnClickBtClose;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        m_itemTemplate.gameObject.SetActive(false);
        BaseAllSceneSingleton<PlayerData>.GetInstance().RefreshRankList(ShowRows);
    }

    private void ShowRows()
    {
        PlayerData playerData = BaseAllSceneSingleton<PlayerData>.GetInstance();
        if (this == null || playerData.m_endlessRankList.Count == 0)
        {
            return;
        }
        int playerPlace = int.Parse(playerData.GetRankByType(RankType.ENDLESS));
        int place = 1;
        foreach (RankInfo row in playerData.m_endlessRankList)
        {
            if (place == playerPlace)
            {
                AddItem(place++, PLAYER_NAME, playerData.m_bestScoreEndless);
            }
            AddItem(place++, row.userName, row.score);
        }
        if (place == playerPlace)
        {
            AddItem(place, PLAYER_NAME, playerData.m_bestScoreEndless);
        }
    }

    private void AddItem(int place, string name, int score)
    {
        Text item = Instantiate(m_itemTemplate, m_itemTemplate.transform.parent);
        item.gameObject.SetActive(true);
        item.text = place + ". " + name + " " + score;
    }

    public void OnClickBtClose()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("rankListPanel");
    }
}
