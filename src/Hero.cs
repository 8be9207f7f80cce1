using UnityEngine;

/// <summary>
/// The battle's hero: the hero of the table it plays (MainHeroInfo), its run speed, and the model
/// that runs and lives (GetHero: this object, with HeroMove, HeroLife and HeroAttchEff).
/// </summary>
public class Hero : MonoBehaviour
{
    /// <summary>A hundredth of a unit of height a second per point (see HeroMove).</summary>
    public float RunSpeed { get; set; }

    public SingleHeroInfo MainHeroInfo { get; private set; }

    public GameObject GetHero()
    {
        return gameObject;
    }

    /// <summary>The hero plays info, with its hearts as lives.</summary>
    public void CreateMainHero(SingleHeroInfo info)
    {
        MainHeroInfo = info;
        GetComponent<HeroLife>().InitLife(info.m_hp);
    }

    public void SetFogDefend(bool isDefend)
    {
        BattleData.GetInstance().IsFogDefend = isDefend;
    }

    public void SetStealDefend(bool isDefend)
    {
        BattleData.GetInstance().IsStealDefend = isDefend;
    }

    /// <summary>value is "key:energy got each second".</summary>
    public void SetEnergyByTime(string value)
    {
        BattleData.GetInstance().energyByTime = float.Parse(value.Split(':')[1].Trim(), System.Globalization.CultureInfo.InvariantCulture);
    }
}
