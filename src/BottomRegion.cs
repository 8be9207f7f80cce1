using UnityEngine;

/// <summary>
/// The bottom bar of the level map; no script calls into it.
/// </summary>
public class BottomRegion : MonoBehaviour
{
}
