/*
 * Updates empty heart slots on each HERO_HURT message: slots below the message's life count are
 * hidden, slots from it up to the hero's maximum hit points are shown, and later slots are hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class LifeEmptyManger : MonoBehaviour
{
    public List<GameObject> lifeGroup = new List<GameObject>();

    private int maxHeart = 3;//最多英雄血量

    void Awake()
    {
		MSGCenter.GetInstance().Register("HERO_HURT",HeroHurt);
    }


    // Use this for initialization
    void Start()
    {

    }

    void OnDestroy()
    {
		MSGCenter.GetInstance().Remove("HERO_HURT",HeroHurt);
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

	public void HeroHurt(object data)
	{
		int lifeNum = (int)data;
		// The maximum is read only while BattleData's flag is unset, and this sets the flag;
		// before that read it is 3.
		if(!BattleData.GetInstance().InitMaxHeart)
		{
			BattleData.GetInstance().InitMaxHeart =true;
			maxHeart =BattleData.GetInstance().hero.MainHeroInfo.m_hp;
		}


		int count = lifeGroup.Count;

		// Example: life 2, maximum 3 and five slots leave only slot 2 shown.
		for (int i = 0; i < count; i++)
		{

			if (i < lifeNum)
			{
				lifeGroup[i].SetActive(false);
			}
			else
			{
				if(i<maxHeart)
				{
					lifeGroup[i].SetActive(true);
				}
				else
				{
					lifeGroup[i].SetActive(false);
				}

			}
		}
	}
}
