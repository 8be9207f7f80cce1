/*
 * Fever progress bar that, outside fever, mirrors BattleData's fever counter against the total
 * meters each frame. On LOCK_FEVER it drains to zero over 0.6 s while frame updates are paused.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FeverProgress : MonoBehaviour
{
    public Image fillBar;
    public Text ProgressNum;
    private bool isLock;
    private float lockCounter;
    void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("LOCK_FEVER", SetFeverCounter);
    }

    void Start()
    {

    }

    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("LOCK_FEVER", SetFeverCounter);
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    void Update()
    {
        if (isLock)
        {
            lockCounter += Time.deltaTime;
            // On the frame the window ends, the bar is still left alone; updates resume on the
            // next frame.
            if (lockCounter >= 0.6f)
            {
                isLock = false;
            }
            return;
        }
        if (!BattleData.GetInstance().IsInFever && !isLock)
        {
            int shownMeter = (int)BattleData.GetInstance().FeverCounter;
            // Only the text is clamped: a counter of 130.7 with 120 total reads 120/120m, while
            // the fill ratio stays unclamped.
            if (shownMeter >= (int)BattleData.GetInstance().TotalMeter)
            {
                shownMeter = (int)BattleData.GetInstance().TotalMeter;
            }
            ProgressNum.text = shownMeter.ToString() + "/" + ((int)BattleData.GetInstance().TotalMeter).ToString() + "m";
            fillBar.fillAmount = BattleData.GetInstance().FeverCounter / BattleData.GetInstance().TotalMeter;
        }
    }

    public void SetFeverCounter(object data)
    {
        // Each lock gets its own full 0.6 s window.
        isLock = true;
        lockCounter = 0;
        ProgressNum.text = "0/" + ((int)BattleData.GetInstance().TotalMeter).ToString() + "m";
        // The tween length matches the lock window.
        DOTween.To(x => fillBar.fillAmount = x, 1, 0, 0.6f).SetEase(Ease.Linear);
    }
}
