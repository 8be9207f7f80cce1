/*
 * Shows the rush progress bar. Start picks the dying or normal visuals once, from the hero's
 * readyDie flag. Update keeps the tail marker at the edge of the fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class RushProgress : MonoBehaviour
{
    public RectTransform tail;
    public Image fill;

    public GameObject normal;
    public GameObject die;
    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        if (BattleData.GetInstance().hero.GetHero().GetComponent<HeroLife>().readyDie)
        {
            die.SetActive(true);
            normal.SetActive(false);
        }
        else
        {
            die.SetActive(false);
            normal.SetActive(true);
        }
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


    // Update is called once per frame
    void Update()
    {
        // Maps fill 0 to 1 onto x from -140 to 182. For example, fill 0.5 gives 182 - 161, which
        // is 21.
        tail.anchoredPosition = new Vector2(182.0f - 322.0f*(1.0f - fill.fillAmount), tail.anchoredPosition.y);
    }
}
