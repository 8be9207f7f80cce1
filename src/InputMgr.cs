using UnityEngine;

/// <summary>
/// Touch input as the scripts read it.
/// </summary>
public class InputMgr : BaseAllSceneSingleton<InputMgr>
{
    public int TouchCount
    {
        get { return Input.touchCount; }
    }
}
