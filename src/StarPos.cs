/*
 * Shows a row of five stars: SetStar lights the first num bright images, and SetNoStar shows the
 * first maxNum dim images and can shift the row to center it. Both lists need at least five
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StarPos : MonoBehaviour
{
    public List<Image> m_starList;
    public List<Image> m_noStarList;

    Vector3 _oldCTStarPos;
    GameObject _goCtStar;

    void Awake()
    {
        // The starting position is captured once so that every centering offset starts from it
        // instead of compounding.
        _oldCTStarPos = transform.localPosition;
    }
    /// <summary>
    /// 设置亮星数目
    /// </summary>
    public void SetStar(int num)
    {
        // A num of 0 or less hides every bright star, and a num of 5 or more shows all of them.
        for (int i = 0; i < 5; i++)
        {
            if (i < num)
            {
                m_starList[i].gameObject.SetActive(true);
            }
            else
            {
                m_starList[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 设置暗星数目
    /// </summary>
    public void SetNoStar(int maxNum, float gap = 16, bool PosToCenter = true, bool useComponent = false)
    {
        for (int i = 0; i < 5; i++)
        {
            if (i >= maxNum)
            {
                m_noStarList[i].gameObject.SetActive(false);
            }
            else
            {
                m_noStarList[i].gameObject.SetActive(true);
            }
        }

        // Example: maxNum 3 with gap 16 moves the row 32 units right of its original x; z is reset
        // to 0 because only x and y are passed.
        if (!useComponent && PosToCenter)
        {
            transform.localPosition = _oldCTStarPos;
            transform.localPosition = new Vector3(transform.localPosition.x + (5 - maxNum) * gap, transform.localPosition.y);
        }
    }
}
