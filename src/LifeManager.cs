/*
 * Shows filled hearts on each HERO_HURT message: the entries of lifeGroup below the message's life
 * count are shown and the rest hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class LifeManager : MonoBehaviour
{
    public List<GameObject> lifeGroup = new List<GameObject>();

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

		// A count of zero or less hides every heart, e.g. 0 with three hearts hides all three.
		if(lifeNum<=0)
		{
			foreach(GameObject go in lifeGroup)
			{
				go.SetActive(false);
			}
		}
		else
		{

			int count = lifeGroup.Count;

			for (int i = 0; i < count; i++)
			{

				if (i < lifeNum)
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
