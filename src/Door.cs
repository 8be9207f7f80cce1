/*
 * A mask object survives scene loads and follows two broadcasts: it is shown on "doorStartClose"
 * and hidden on "doorClosed". Awake registers both listeners and OnDestroy removes them.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public GameObject m_mask;

    private void Awake()
    {
        // Because the object persists across loads, its listeners stay registered until it is
        // destroyed.
        DontDestroyOnLoad(gameObject);

        InitListener();
    }

    void InitListener()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("doorStartClose", HandleDoorStartClose);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("doorClosed", HandleDoorClosed);
    }

    void HandleDoorClosed(object obj)
    {
        m_mask.SetActive(false);
    }

    void HandleDoorStartClose(object obj)
    {
        m_mask.SetActive(true);
    }

    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("doorStartClose", HandleDoorStartClose);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("doorClosed", HandleDoorClosed);
    }
}
