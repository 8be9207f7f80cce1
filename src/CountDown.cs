using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The countdown before play goes on, after the pause or a revive: three seconds of real time on
/// its text, then ResumeGame. Setting Count to 0 starts it again.
/// </summary>
public class CountDown : MonoBehaviour
{
    private const float TIME = 3f;

    public Text m_tfCount;

    public float Count { get; set; }

    void OnEnable()
    {
        BattleData.GetInstance().IsInCoundown = true;
    }

    void Update()
    {
        Count += Time.unscaledDeltaTime;
        m_tfCount.text = Mathf.CeilToInt(TIME - Count).ToString();
        if (Count >= TIME)
        {
            BattleData.GetInstance().IsInCoundown = false;
            gameObject.SetActive(false);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ResumeGame", null);
        }
    }
}
