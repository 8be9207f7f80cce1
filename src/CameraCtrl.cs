using UnityEngine;

/// <summary>
/// The battle camera: it follows the hero up the run, held still while LOCK_CAMERA is on.
/// nightInited is cleared when the fog defence changes, so the night view is set up again.
/// </summary>
public class CameraCtrl : MonoBehaviour
{
    /// <summary>How far above the hero the camera looks.</summary>
    private const float OFFSET_Y = 2f;

    public bool nightInited;

    private bool _locked;

    void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("LOCK_CAMERA", HandleLockCamera);
    }

    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("LOCK_CAMERA", HandleLockCamera);
    }

    void LateUpdate()
    {
        Hero hero = BattleData.GetInstance().hero;
        if (!_locked && hero != null)
        {
            transform.position = new Vector3(transform.position.x, hero.transform.position.y + OFFSET_Y, transform.position.z);
        }
    }

    private void HandleLockCamera(object data)
    {
        _locked = (bool)data;
    }
}
