using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The hero's run. The hero goes up the run at its RunSpeed (a hundredth of a unit of height a
/// second per point; BattleData.meter follows), takes the coins and materials it passes and meets
/// the monsters it reaches. A tap on the screen (not on a button) attacks: the nearest monsters
/// within reach die, as many as the weapon's tap skill shoots (bulletNum; one without), and a boss
/// in reach is hurt. A monster met while rushing, shielded, super or in a fever dies; met
/// otherwise, it hurts the hero and goes. Rush (twice the speed), Shield and Super last their
/// effect's time. A level ends at its length (SHOW_WINREWARD); the other modes' maps go on
/// (CREATE_MAP) until their time or stamina runs out (OVER_PAUSE_CAMERA, then GameOverBack true).
/// In endless mode the metres fill the fever (FEVER_CASE) and each kill counts toward a speed-up
/// (ENDLESS_SPEEDUP). The hero stops before a boss, which hurts it every few seconds.
/// </summary>
public class HeroMove : MonoBehaviour
{
    private const float SPEED_UNIT = 100f;
    /// <summary>How far ahead, in units of height, a tap reaches.</summary>
    private const float REACH = 3f;
    /// <summary>A monster this close ahead is met.</summary>
    private const float CONTACT = 0.3f;
    private const float RUSH_SPEED_RATIO = 2f;
    private const int COIN_VALUE = 1;
    private const float ENERGY_PER_KILL = 10f;
    /// <summary>The maps are made longer when the hero is this close to their end.</summary>
    private const float MAP_AHEAD = 12f;
    /// <summary>A boss shows when the hero is this close, and the hero stops this close.</summary>
    private const float BOSS_SHOW_DISTANCE = 6f;
    private const float BOSS_STOP_DISTANCE = 2f;
    private const float BOSS_ATTACK_TIME = 3f;
    private const float BOSS_DAMAGE = 500f;

    private Hero _hero;
    private HeroLife _life;
    private float _rushTime;
    private float _rushTotalTime;
    private float _shieldTime;
    private float _superTime;
    private int _jumpLevel;
    private bool _started;
    private float _bossAttackCounter;

    public bool IsRush
    {
        get { return _rushTime > 0; }
    }

    public bool IsSuper
    {
        get { return _superTime > 0; }
    }

    void Awake()
    {
        _hero = GetComponent<Hero>();
        _life = GetComponent<HeroLife>();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("HeroRush", HandleHeroRush);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("OVER_PAUSE_CAMERA", HandleOverPauseCamera);
    }

    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("HeroRush", HandleHeroRush);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("OVER_PAUSE_CAMERA", HandleOverPauseCamera);
    }

    /// <summary>The run starts this many metres ahead.</summary>
    public void InitJumpLevel(int jumpLevel)
    {
        _jumpLevel = jumpLevel;
    }

    public void AddRunSpeed(int delta)
    {
        _hero.RunSpeed += delta;
    }

    /// <summary>Starts a timed skill: Rush, Shield or Super; the other effects do nothing here.</summary>
    public void TrigSkill(SingleSkillEffectInfo skill)
    {
        float time = GetSkillTime(skill.m_type, skill.m_time);
        switch (skill.m_type)
        {
            case SkillEffectType.Rush:
                StartRush(time);
                break;
            case SkillEffectType.Shield:
                _shieldTime = Mathf.Max(_shieldTime, time);
                break;
            case SkillEffectType.Super:
                _superTime = Mathf.Max(_superTime, time);
                break;
        }
    }

    void Update()
    {
        BattleData data = BattleData.GetInstance();
        if (data.GameOver || _life.IsDie || data.IsInCoundown)
        {
            return;
        }
        if (!_started)
        {
            _started = true;
            transform.position += new Vector3(0, _jumpLevel / BattleData.METRES_PER_UNIT, 0);
        }
        UpdateSkillTime();
        BattleModel model = PlayerData.GetInstance().m_curBattleModel;
        Boss boss = data.boss;
        bool atBoss = boss != null && boss.IsFighting && transform.position.y >= boss.transform.position.y - BOSS_STOP_DISTANCE;

        float speed = atBoss ? 0 : _hero.RunSpeed / SPEED_UNIT * (IsRush ? RUSH_SPEED_RATIO : 1f);
        transform.position += new Vector3(0, speed * Time.deltaTime, 0);
        float y = transform.position.y;
        float meter = y * BattleData.METRES_PER_UNIT;
        if (model == BattleModel.BATTLE_ENDLESS && !data.IsInFever)
        {
            data.FeverCounter += meter - data.meter;
            if (data.FeverCounter >= data.TotalMeter)
            {
                data.FeverCounter = 0;
                data.IsInFever = true;
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("FEVER_CASE", false);
            }
        }
        data.meter = meter;
        data.AddEnergy(data.energyByTime * Time.deltaTime);
        // Once the battle has laid its first maps, the other modes' runs go on with more.
        if (model != BattleModel.BATTLE_LEVEL && MapRoot.Instance.MapEndY > 0 && y > MapRoot.Instance.MapEndY - MAP_AHEAD)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("CREATE_MAP", null);
        }

        if (boss != null && boss.IsCreated && !boss.IsShown && y >= boss.transform.position.y - BOSS_SHOW_DISTANCE)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("SHOW_BOSS", null);
        }
        bool invincible = IsRush || IsSuper || _shieldTime > 0 || data.IsInFever;
        if (atBoss)
        {
            _bossAttackCounter += Time.deltaTime;
            if (_bossAttackCounter >= BOSS_ATTACK_TIME)
            {
                _bossAttackCounter = 0;
                if (!invincible)
                {
                    _life.Hurt();
                    if (_life.IsDie)
                    {
                        return;
                    }
                }
            }
        }

        PoolRoot pool = PoolRoot.GetInstance();
        foreach (GameObject coin in pool.m_coinList.FindAll(c => c.transform.position.y <= y))
        {
            data.AddCoin(COIN_VALUE);
            pool.Remove(coin);
        }
        foreach (GameObject material in pool.m_materialList.FindAll(c => c.transform.position.y <= y))
        {
            TakeMaterial();
            pool.Remove(material);
        }
        foreach (GameObject monster in pool.m_monsterList.FindAll(m => m.transform.position.y <= y + CONTACT))
        {
            if (invincible)
            {
                Kill(monster);
            }
            else
            {
                pool.Remove(monster);
                _life.Hurt();
                if (_life.IsDie)
                {
                    return;
                }
            }
        }

        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL && data.meter >= MapRoot.Instance.LevelLengh)
        {
            data.GameOver = true;
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("SHOW_WINREWARD", null);
            return;
        }

        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject()
            && !data.NoOption && !data.StartNoOption && !GameState.GetInstance().IsPause())
        {
            Attack();
        }
    }

    private void Attack()
    {
        int shots = 1;
        foreach (SingleSkillEffectInfo skill in BattleData.GetInstance().ClickSkillList)
        {
            string bulletNum = GameTool.GetSkillEffectValue(skill, "bulletNum");
            if (skill.m_type == SkillEffectType.Bullet && bulletNum != string.Empty)
            {
                shots = Mathf.Max(shots, int.Parse(bulletNum));
            }
        }
        float y = transform.position.y;
        Boss boss = BattleData.GetInstance().boss;
        if (boss != null && boss.IsFighting && boss.transform.position.y - y <= REACH)
        {
            boss.Hurt(BOSS_DAMAGE * shots);
        }
        List<GameObject> inReach = PoolRoot.GetInstance().m_monsterList.FindAll(m => m.transform.position.y <= y + REACH);
        inReach.Sort((a, b) => a.transform.position.y.CompareTo(b.transform.position.y));
        for (int i = 0; i < inReach.Count && i < shots; i++)
        {
            Kill(inReach[i]);
        }
    }

    private void Kill(GameObject monster)
    {
        BattleData.GetInstance().AddScore(PoolRoot.GetInstance().GetScore(monster));
        BattleData.GetInstance().AddEnergy(ENERGY_PER_KILL);
        PoolRoot.GetInstance().Remove(monster);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ComboOne", null);
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENDLESS_SPEEDUP", null);
        }
    }

    /// <summary>A material passed: one of the limit run's materials, at random.</summary>
    private void TakeMaterial()
    {
        List<int> idList = PlayerData.GetInstance().m_limitRewardIdList;
        if (idList.Count == 0)
        {
            return;
        }
        int itemId = idList[Random.Range(0, idList.Count)];
        BattleData.GetInstance().MaterialIDList.Add(itemId);
        BattleData.GetInstance().MaterialList.Add(BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(itemId).m_icon);
    }

    /// <summary>The time or the stamina ran out: the run is over.</summary>
    private void HandleOverPauseCamera(object data)
    {
        BattleData.GetInstance().GameOver = true;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GameOverBack", true);
    }

    /// <summary>The rush button's rush: its m_value's "time".</summary>
    private void HandleHeroRush(object data)
    {
        StartRush(GetSkillTime(SkillEffectType.Rush, float.Parse(((string)data).Split(':')[1].Trim(), System.Globalization.CultureInfo.InvariantCulture)));
    }

    private void StartRush(float time)
    {
        _rushTime = Mathf.Max(_rushTime, time);
        _rushTotalTime = _rushTime;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("CtrlSpeedEff", true);
    }

    private void UpdateSkillTime()
    {
        BattleData data = BattleData.GetInstance();
        if (data.IsInFever && !IsRush && !data.NoOption)
        {
            data.IsInFever = false;
        }
        if (IsRush)
        {
            _rushTime -= Time.deltaTime;
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("CtrlRushProgress", Mathf.Max(_rushTime, 0) / _rushTotalTime);
            if (!IsRush)
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("CtrlSpeedEff", false);
            }
        }
        _shieldTime -= Time.deltaTime;
        _superTime -= Time.deltaTime;
    }

    /// <summary>The effect's time, longer by a tenth a point of IncreaseTime when its type is in IncreaseList.</summary>
    private float GetSkillTime(SkillEffectType type, float time)
    {
        if (BattleData.GetInstance().IncreaseList.Contains(type))
        {
            time *= 1f + BattleData.GetInstance().IncreaseTime / 10f;
        }
        return time;
    }
}
