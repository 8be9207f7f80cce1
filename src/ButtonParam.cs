using UnityEngine;

/// <summary>
/// A button's click settings: the cooldown between clicks and the delay before the click acts.
/// </summary>
public class ButtonParam : MonoBehaviour
{
    public float ClickCd = 0.3f;
    public float EventDelay = 0;
}
