/*
 * Pop-up that pauses the game and grants 2 diamonds when its button is clicked. The click then
 * restores normal time and plays the exit on root, without destroying the panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RewardDia : PopPanelBase
{
    public Transform root;

    private void Awake()
    {

    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();

        PlayEnterAct(transform,0.6f);
        EndCallback = Endcb;

        // Freezes game time while the reward is shown; OnclickBuy sets it back to 1.
        Time.timeScale = 0.0f;
    }

    void OnDestroy()
    {

    }

    void OnEnable()
    {

    }
    void OnDisable()
    {

    }

    public void OnclickBuy()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond += 2;
        Time.timeScale = 1.0f;
        PlayOutAct(false,root);
    }    

    public void Endcb()
    {
    }
}
