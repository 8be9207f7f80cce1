/*
 * Shows a rush button for ExsitTime seconds, fading it in steps and then hiding it. A tap picks
 * the rush tool, hides the button, broadcasts HeroRush and starts the hero's rush pause.
 */
using UnityEngine;
using UnityEngine.UI;

public class RushButton : MonoBehaviour
{
    private Image image;
    private int rushType;
    private float counter = 0;
    public GameObject acelerate;
    /// <summary>
    /// Seconds the button stays visible after ShowRushButton resets the timer.
    /// </summary>
    public float ExsitTime = 5.0f;

    public int RushType
    {
        get { return rushType; }
        set { rushType = value; }
    }
	void Start () 
	{
        image = gameObject.GetComponent<Image>();

        // ShowRushButton uses image, so it can only run after this caching. This first call resets
        // the timer and alpha.
        ShowRushButton(rushType);
	}
	
	// Update is called once per frame
	void Update () 
	{
            
	}

    void FixedUpdate()
    {
        if (counter >= ExsitTime)
        {
            gameObject.SetActive(false);
        }
        else
        {
            counter += Time.deltaTime;
        }

        // The fade uses fixed thresholds, separate from ExsitTime: full alpha before 3 s, 0.75
        // from 3 s, 0.5 from 4 s, and 0 from 5 s.
        if (counter >= 3 && counter < 4)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0.75f);
        }
        else if (counter >= 4 && counter < 5)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0.50f);
        }
        else if (counter >= 5)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0.0f);
        }
    }

    void LateUpdate()
    {

    }

    public void OnClick()
    {
        if (!BattleData.GetInstance().NoOption) //加载场景过程可以再次点击
        {
            // Uses tool 500005 when the player owns it, otherwise 500004. RevivePanel's game-over
            // step later lowers that tool's count by one.
            if(BaseAllSceneSingleton<PlayerData>.GetInstance().m_toolIdList.Contains(500005))
                BattleData.GetInstance().rushToolId = 500005;
            else
                BattleData.GetInstance().rushToolId = 500004;

            gameObject.SetActive(false);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("HeroRush", BattleData.GetInstance().RushString);
            BattleData.GetInstance().hero.GetHero().GetComponent<HeroAttchEff>().StartRushPause();
        }
    }

    public void ShowRushButton(int type)
    {
        counter = 0;
        image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
        rushType = type;
        // Type 0 shows the acceleration marker; any other value hides it.
        if (type == 0)//加速
        {
            acelerate.SetActive(true);
        }
        else//跳跃
        {
            acelerate.SetActive(false);
        }
    }
}
