using System.Collections;
using UnityEngine;

/// <summary>
/// The effects on the hero: the beat the game stands still for before a rush starts, from the rush
/// button or from a die skill.
/// </summary>
public class HeroAttchEff : MonoBehaviour
{
    private const float RUSH_PAUSE_TIME = 0.3f;

    public void StartRushPause()
    {
        StartCoroutine(RushPause());
    }

    public void DieRushPause()
    {
        StartCoroutine(RushPause());
    }

    private IEnumerator RushPause()
    {
        GameState.GetInstance().ApplyTimeScale(0);
        yield return new WaitForSecondsRealtime(RUSH_PAUSE_TIME);
        GameState.GetInstance().RemoveTimeScale();
    }
}
