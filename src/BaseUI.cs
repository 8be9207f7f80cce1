using UnityEngine;

/// <summary>
/// A piece of UI made from a prefab by UIMgr, which hands it its data and then calls ShowUI.
/// </summary>
public class BaseUI : MonoBehaviour
{
    protected internal object _data;

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void ShowUI()
    {
    }
}
