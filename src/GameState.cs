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

    public void ApplyTimeScale(float scale)
    {
        _scales.Push(scale);
        Time.timeScale = scale;
    }

    public void RemoveTimeScale()
    {
        if (_scales.Count > 0)
        {
            _scales.Pop();
        }
        Time.timeScale = _scales.Count > 0 ? _scales.Peek() : 1;
    }

    public bool IsPause()
    {
        return Time.timeScale == 0;
    }
}
