using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's end scene: the score, metres and coins of the level won, the coins credited, and the
/// way on to the level map, which moves on to the next level and opens its fight-ready panel.
/// </summary>
public class Win : BaseScene<Win>
{
    public Text m_tfScore;
    public Text m_tfMeter;
    public Text m_tfCoin;

    public override void Awake()
    {
        base.Awake();
        _dgtBackKey = OnClickNext;
    }

    public override void Start()
    {
        base.Start();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", new MicData(AudioDefine.bgm_Win, false));
        m_tfScore.text = BattleData.GetInstance().GetTotalScoreWithRatio().ToString();
        m_tfMeter.text = ((int)BattleData.GetInstance().meter).ToString();
        m_tfCoin.text = BattleData.GetInstance().GetTotalCoinWithRatio().ToString();
        // Coins are credited on every Start, as on the other result screens.
        PlayerData.GetInstance().m_coin += BattleData.GetInstance().GetTotalCoinWithRatio();
    }

    void OnEnable()
    {
        UIMgr.GetInstance().ShowDoor(null, "open");
    }

    public void OnClickNext()
    {
        UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform, "close", delegate ()
        {
            PlayerData playerData = PlayerData.GetInstance();
            playerData.m_canAutoMoveMap = true;
            playerData.m_autoMoveMapId = playerData.GetDataInt("curLevelMap");
            playerData.m_openInfoForLevel = true;
            SceneMgr.GetInstance().LoadScene("SelectLevel");
        });
    }
}
