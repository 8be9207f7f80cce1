/*
 * Reward panel whose button posts BATTLE_END_REWARD_OVER with EndReward.SourceReward, then
 * destroys the panel.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MutiReward : MonoBehaviour
{

    public SpriteRenderer icon1;

    public SpriteRenderer icon2;

    public SpriteRenderer icon3;

    public Text num1;
    public Text num2;
    public Text num3;

    
    // Use this for initialization
    void Start()
    {
        PlayEnterAct();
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
		// Destroy takes effect at the end of the frame, so listeners run while the panel still
		// exists.
		MSGCenter.GetInstance().RunListener("BATTLE_END_REWARD_OVER",EndReward.SourceReward);
        PlayOutAct();
    }

    void PlayOutAct()
    {
        Destroy(this.gameObject);
    }

    void PlayEnterAct()
    {
    }
}
