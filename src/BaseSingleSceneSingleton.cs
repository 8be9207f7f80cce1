using UnityEngine;

/// <summary>
/// A script that exists once in the current scene; it is gone with the scene.
/// </summary>
public class BaseSingleSceneSingleton<T> : MonoBehaviour where T : BaseSingleSceneSingleton<T>
{
    private static T _instance;

    public static T GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// Creates the scene's instance on an object of its own.
    /// </summary>
    public static void Init()
    {
        if (_instance == null)
        {
            new GameObject(typeof(T).Name).AddComponent<T>();
        }
    }

    public virtual void Awake()
    {
        _instance = (T)this;
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }
}
