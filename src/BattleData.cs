using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The state of the current battle: the hero and boss, the distance run (meter: ten metres a unit
/// of height), the coins and score with their bonuses in percent, the energy, the input locks, the
/// skill effects gathered for the hero, and the effect ids of the paid rush, shield and super.
/// Reset clears it before each battle; the background is chosen before that.
/// </summary>
public class BattleData
{
    /// <summary>Metres a unit of height is worth.</summary>
    public const float METRES_PER_UNIT = 10f;
    private const float MAX_ENERGY = 100f;
    private const float POWER_CHACLA = 100f;
    private const float POWER_LOSE_CHACLA = 10f;

    private static BattleData _instance;

    public string Bg;
    public float preDiePosY;
    public bool GameOver;
    public BattleState State;
    public Hero hero;
    public Boss boss;
    public Transform moveLayer;

    public float meter;
    public int coin;
    private int _score;
    private float _energy;
    public float heroCoinRatio;
    public float heroScoreRatio;
    public float weaponScoreRatio;
    public float weaponCri;
    public float energyRatio = 1f;
    /// <summary>Energy got each second (the GetEnergyByTime buff).</summary>
    public float energyByTime;

    /// <summary>Input is locked (a fever flight).</summary>
    public bool NoOption;
    /// <summary>Input is locked for a moment at the start.</summary>
    public bool StartNoOption = true;
    /// <summary>The countdown before play goes on is running.</summary>
    public bool IsInCoundown;
    public bool InitMaxHeart;
    public int ComboLevel;
    public int ExtraFlag;
    public int tryHeroId;

    public bool HasSkill;
    public string skillName;
    public List<SingleSkillEffectInfo> ClickSkillList = new List<SingleSkillEffectInfo>();
    public List<SingleSkillEffectInfo> BuffSkilList = new List<SingleSkillEffectInfo>();
    public List<SingleSkillEffectInfo> StartSkilList = new List<SingleSkillEffectInfo>();
    public List<SingleSkillEffectInfo> StartSkilListSelf = new List<SingleSkillEffectInfo>();
    public List<SingleSkillEffectInfo> DieSkillList = new List<SingleSkillEffectInfo>();
    public List<SingleSkillEffectInfo> HurtSkillList = new List<SingleSkillEffectInfo>();
    /// <summary>The effect types whose duration IncreaseTime lengthens (by a tenth a point).</summary>
    public List<SkillEffectType> IncreaseList = new List<SkillEffectType>();
    public float IncreaseTime;
    public bool IsFogDefend;
    public bool IsStealDefend;
    public bool IsSpeedDefend;
    public bool IsSlowDefend;

    /// <summary>The m_value of the pending Rush start skill, sent with HeroRush.</summary>
    public string RushString;
    /// <summary>The tool a rush used, taken from the tool table when the battle ends (0 for none).</summary>
    public int rushToolId;
    /// <summary>The item wanted when the diamonds ran short: "rush", "shield" or "super".</summary>
    public string preTool;
    public int RushId = 700101;
    public int shiledId = 700102;
    public int superSkillId = 700103;
    public int feverSkillId = 700104;

    /// <summary>Limit mode: the seconds left (the run's time, from LimitModelInfoPanel).</summary>
    public float lastTime;
    /// <summary>Power mode: the stamina left, draining by loseChacla a second.</summary>
    public float chacla = POWER_CHACLA;
    public float loseChacla = POWER_LOSE_CHACLA;
    /// <summary>Limit mode: the materials taken (item ids, and their icons for the end screen).</summary>
    public List<int> MaterialIDList = new List<int>();
    public List<string> MaterialList = new List<string>();
    /// <summary>Endless mode: the metres toward the next fever, and the metres a fever needs.</summary>
    public float FeverCounter;
    public float TotalMeter;
    public bool IsInFever;
    /// <summary>Boss fights: the damage done to the boss.</summary>
    public float damg;

    public static BattleData GetInstance()
    {
        if (_instance == null)
        {
            _instance = new BattleData();
        }
        return _instance;
    }

    /// <summary>
    /// Clears the state of the last battle; the background stays, it is chosen before.
    /// </summary>
    public void Reset()
    {
        string bg = Bg;
        _instance = new BattleData();
        _instance.Bg = bg;
        _instance.preDiePosY = -10f;
        _instance.lastTime = BaseAllSceneSingleton<PlayerData>.GetInstance().m_limitTime;
        _instance.TotalMeter = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libFever.GetInfoByID(1).m_totalMeter;
    }

    public void SetHero(Hero h)
    {
        hero = h;
    }

    public void SetMoveLayer(Transform t)
    {
        moveLayer = t;
    }

    public void AddCoin(int n)
    {
        coin += n;
    }

    public void AddScore(int n)
    {
        _score += n;
    }

    /// <summary>Adds energy (times energyRatio); the first time it is full sends ENERGY_OPEN.</summary>
    public void AddEnergy(float n)
    {
        bool wasFull = IsEnergyFull();
        _energy = Mathf.Min(_energy + n * energyRatio, MAX_ENERGY);
        if (!wasFull && IsEnergyFull())
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENERGY_OPEN", true);
        }
    }

    public int GetTotalScore()
    {
        return _score;
    }

    public int GetTotalScoreWithRatio()
    {
        return (int)(_score * (1f + (heroScoreRatio + weaponScoreRatio) / 100f));
    }

    public int GetTotalCoinWithRatio()
    {
        return (int)(coin * (1f + heroCoinRatio / 100f));
    }

    public float GetEnergyPercent()
    {
        return _energy / MAX_ENERGY;
    }

    public bool IsEnergyFull()
    {
        return _energy >= MAX_ENERGY;
    }

    /// <summary>The trial hero replaces the hero: the old hero's buffs go.</summary>
    public void ChangeHeroState()
    {
        BuffSkilList.Clear();
    }

    /// <summary>The trial weapon replaces the weapon: the old weapon's tap skills go.</summary>
    public void ChangeWeaponState()
    {
        ClickSkillList.Clear();
    }
}
