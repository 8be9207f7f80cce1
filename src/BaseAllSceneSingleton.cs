using UnityEngine;

/// <summary>
/// A manager that lives through every scene: made on first use on an object of its own that is kept
/// across scene loads.
/// </summary>
public class BaseAllSceneSingleton<T> : MonoBehaviour where T : BaseAllSceneSingleton<T>
{
    private static T _instance;

    public static T GetInstance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject(typeof(T).Name);
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<T>();
        }
        return _instance;
    }

    public virtual void Awake()
    {
        _instance = (T)this;
    }

    public virtual void Update()
    {
    }
}
