using UnityEngine;

/// <summary>
/// The guide (tutorial): its current step, saved in PlayerPrefs. A new save starts at FIRST_STEP;
/// the guide runs until GUIDE_END_STEP, the step the skip button jumps to. A step change is asked
/// with SetNextStep, taken and saved by UpdateGuideStep, then applied by updateStep.
/// </summary>
public class GuideManager
{
    private const string KEY_GUIDE_STEP = "guideStep";
    private const int FIRST_STEP = 1;
    private const int GUIDE_END_STEP = 115;

    /// <summary>Guiding is allowed at all.</summary>
    public static bool couldGuide = true;

    private static GuideManager _instance;
    /// <summary>The guide is shown (a panel over it, such as the quit box, hides it).</summary>
    private static bool _isVisible = true;

    private int _curStep;
    private int _nextStep;

    private GuideManager()
    {
        _curStep = PlayerPrefs.GetInt(KEY_GUIDE_STEP, FIRST_STEP);
        _nextStep = _curStep;
    }

    public static GuideManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GuideManager();
        }
        return _instance;
    }

    /// <summary>The guide has reached its end.</summary>
    public static bool GuideOver
    {
        get { return !GetInstance().IsGuideActive(); }
    }

    public static void SetGuideVisible(bool visible)
    {
        _isVisible = visible;
    }

    public int GetCurStep()
    {
        return _curStep;
    }

    public void SetNextStep(int step)
    {
        _nextStep = step;
    }

    /// <summary>Makes the asked step the current one and saves it.</summary>
    public void UpdateGuideStep()
    {
        _curStep = _nextStep;
        PlayerPrefs.SetInt(KEY_GUIDE_STEP, _curStep);
    }

    /// <summary>Sets and saves the current step.</summary>
    public void SetCurStep(int step)
    {
        _nextStep = step;
        UpdateGuideStep();
    }

    /// <summary>The step the guide goes back to when a battle of it is left: its first.</summary>
    public int GetBackToStep()
    {
        return FIRST_STEP;
    }

    /// <summary>Applies the current step to the running guide.</summary>
    public void updateStep()
    {
        GameLog.Glog(this, "guide step " + _curStep + (IsGuideActive() ? string.Empty : ", guide over") + (_isVisible ? string.Empty : ", hidden"));
    }

    /// <summary>The guide has not reached its end.</summary>
    public bool IsGuideActive()
    {
        return _curStep < GUIDE_END_STEP;
    }
}
