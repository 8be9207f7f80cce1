using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pauses and resumes the game's time: each ApplyTimeScale is undone by one RemoveTimeScale.
/// </summary>
public class GameState
{
    private static GameState _instance;
    private Stack<float> _scales = new Stack<float>();

    public static GameState Instance
    {
        get { return GetInstance(); }
    }

    public static GameState GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameState();
        }
        return _instance;
    }

    /// <summary>Sets the scale; the one in force before it comes back with its RemoveTimeScale.</summary>
    public void ApplyTimeScale(float scale)
    {
        _scales.Push(Time.timeScale);
        Time.timeScale = scale;
    }

    public void RemoveTimeScale()
    {
        Time.timeScale = _scales.Count > 0 ? _scales.Pop() : 1;
    }

    public bool IsPause()
    {
        return Time.timeScale == 0;
    }
}
