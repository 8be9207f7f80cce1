using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hero's lives: as many as its hearts. A hurt takes one (HERO_HURT with the lives left,
/// showLifeTip, TRIG_HURT_SKILL). With none left the hero dies: ENABLE_DIECAMERA, the height it
/// fell at (HeroDiePos, kept as the next run's dead line), TRIG_DIE_SKILL, then GameOverBack false
/// (the revive, or the end). Revive gives every life back.
/// </summary>
public class HeroLife : MonoBehaviour
{
    /// <summary>On a revive the monsters this close ahead go.</summary>
    private const float REVIVE_CLEAR = 1f;

    public List<Attr> DefendElement = new List<Attr>();
    public int totalLife;
    /// <summary>One life is left.</summary>
    public bool readyDie;

    public int HeroCurLife { get; private set; }

    public bool IsDie { get; private set; }

    public void InitLife(int life)
    {
        totalLife = life;
        SetLife(life);
    }

    public void Hurt()
    {
        SetLife(HeroCurLife - 1);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("showLifeTip", null);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("TRIG_HURT_SKILL", null);
        if (HeroCurLife <= 0)
        {
            Die();
        }
    }

    public void Revive()
    {
        IsDie = false;
        SetLife(totalLife);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENABLE_DIECAMERA", false);
    }

    /// <summary>The hero comes back where it fell, with the monsters just ahead gone.</summary>
    public void ForceSetRevivePos()
    {
        float y = transform.position.y;
        foreach (GameObject monster in PoolRoot.GetInstance().m_monsterList.FindAll(m => m.transform.position.y <= y + REVIVE_CLEAR))
        {
            PoolRoot.GetInstance().Remove(monster);
        }
    }

    private void SetLife(int life)
    {
        HeroCurLife = life;
        readyDie = life == 1;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("HERO_HURT", life);
    }

    private void Die()
    {
        IsDie = true;
        float y = transform.position.y;
        PlayerPrefs.SetFloat(GetDiePosKey(), y);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENABLE_DIECAMERA", true);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("HeroDiePos", y);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("TRIG_DIE_SKILL", null);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GameOverBack", false);
    }

    /// <summary>The key LoadEngine reads the mode's last dead line from.</summary>
    private static string GetDiePosKey()
    {
        switch (PlayerData.GetInstance().m_curBattleModel)
        {
            case BattleModel.BATTLE_BOSS:
                return "bossdiepos";
            case BattleModel.BATTLE_ENDLESS:
                return "endlessdiepos";
            case BattleModel.BATTLE_LIMIT:
                return "limitediepos";
            case BattleModel.BATTLE_POWER:
                return "powerdiepos";
            default:
                return PlayerData.GetInstance().m_curClickPointName + "diepos";
        }
    }
}
