using UnityEngine;

/// <summary>
/// The game's log, each line tagged with the sender's type.
/// </summary>
public class GameLog
{
    public static void Glog<T>(T sender, string msg)
    {
        Debug.Log(typeof(T).Name + ": " + msg);
    }

    public static void GLogWarning<T>(T sender, string msg)
    {
        Debug.LogWarning(typeof(T).Name + ": " + msg);
    }
}
