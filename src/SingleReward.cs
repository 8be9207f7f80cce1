/*
 * End-of-level reward pop-up showing the level's coin count. Its button adds those coins, logs
 * them, plays the gold sound and starts the exit. The exit's EndCallback then broadcasts that the
 * battle-end reward is finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleReward : PopPanelBase
{
    public Text numTxt;
    public Transform root;

    // Use this for initialization
    public override void Start () 
    {
        base.Start();
        numTxt.text = "X " + MapRoot.Instance.levelCoin;
        PlayEnterAct(transform,0.6f);
        EndCallback = Endcb;
    }
	
	// Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {

    }

    void LateUpdate()
    {
        
    }

    public void OnclickBtn()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += MapRoot.Instance.levelCoin;
        SDKManager.GetSDKManager().TDGAAddObtainCoinEvent("战后领取", MapRoot.Instance.levelCoin);
        
        MicData data = new MicData(AudioDefine.ui_GetGold, false);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", data);

        PlayOutAct(false,root);
    }    

    public void Endcb()
    {
        // Fires about 0.28 s into the exit, before the panel is hidden.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("BATTLE_END_REWARD_OVER",null);
    }
}
