using UnityEngine;

/// <summary>
/// The boss of a boss level or of boss mode: made for its type when the battle starts, standing at
/// the end of the run, hidden until SHOW_BOSS brings it on (StartShow).
/// </summary>
public class Boss : MonoBehaviour
{
    public BossType curBossType;

    public void CreateBoss(int bossId)
    {
        curBossType = (BossType)bossId;
        gameObject.SetActive(false);
    }

    /// <summary>The boss stands at the end of the level.</summary>
    public void InitStandPos()
    {
        transform.position = new Vector3(0, MapRoot.Instance.LevelLengh / BattleData.METRES_PER_UNIT, 0);
    }

    public void StartShow()
    {
        gameObject.SetActive(true);
    }
}
