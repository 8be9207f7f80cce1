using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss of boss mode or of a boss level. Made for its type when the battle starts, it stands up
/// the run (boss mode) or at the level's end, hidden until the hero comes near (SHOW_BOSS, then
/// StartShow); the hero stops before it, its taps in reach hurt it, and it hurts the hero every few
/// seconds (HeroMove). Boss mode's boss keeps its blood in PlayerData from fight to fight; its
/// death wins the fight (GameOverBack true), a level boss's the level (SHOW_WINREWARD).
/// </summary>
public class Boss : MonoBehaviour
{
    /// <summary>How far up the run boss mode's boss stands, in units of height.</summary>
    private const float STAND_DISTANCE = 8f;
    private const float LEVEL_BOSS_BLOOD = 3000f;

    public BossType curBossType;
    public Text m_tfBlood;

    private bool _created;
    private bool _shown;
    private float _blood;

    public bool IsCreated
    {
        get { return _created; }
    }

    public bool IsShown
    {
        get { return _shown; }
    }

    /// <summary>The boss is shown and alive.</summary>
    public bool IsFighting
    {
        get { return _shown && Blood > 0; }
    }

    public float Blood
    {
        get { return IsBossModel ? PlayerData.GetInstance().m_battleBossCurBlood : _blood; }
    }

    private static bool IsBossModel
    {
        get { return PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_BOSS; }
    }

    public void CreateBoss(int bossId)
    {
        curBossType = (BossType)bossId;
        _created = true;
        _blood = LEVEL_BOSS_BLOOD;
        gameObject.SetActive(false);
    }

    public void InitStandPos()
    {
        float y = IsBossModel ? STAND_DISTANCE : MapRoot.Instance.LevelLengh / BattleData.METRES_PER_UNIT;
        transform.position = new Vector3(0, y, 0);
    }

    public void StartShow()
    {
        _shown = true;
        gameObject.SetActive(true);
        RefreshBlood();
    }

    public void Hurt(float damage)
    {
        BattleData.GetInstance().damg += damage;
        if (IsBossModel)
        {
            PlayerData.GetInstance().m_battleBossCurBlood = Mathf.Max(Blood - damage, 0);
        }
        else
        {
            _blood = Mathf.Max(_blood - damage, 0);
        }
        RefreshBlood();
        if (Blood <= 0)
        {
            gameObject.SetActive(false);
            BattleData.GetInstance().GameOver = true;
            if (IsBossModel)
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GameOverBack", true);
            }
            else
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("SHOW_WINREWARD", null);
            }
        }
    }

    private void RefreshBlood()
    {
        float total = IsBossModel ? PlayerData.GetInstance().m_battleBossTotalBlood : LEVEL_BOSS_BLOOD;
        m_tfBlood.text = (int)Blood + "/" + (int)total;
    }
}
