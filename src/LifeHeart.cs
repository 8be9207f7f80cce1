/*
 * Shows a row of heart objects so that the first num are active and the rest hidden. It can also
 * activate the one title matching that count and hide the others.
 */
using System.Collections.Generic;
using UnityEngine;

public class LifeHeart : MonoBehaviour
{
    public List<GameObject> m_heratList;
    public List<GameObject> m_titleList;

    public LifeHeart() { }

    //changeTextPos 是否需要变化称号位置
    public void SetHeartVisible(int num, bool changeTextPos = false)
    {
        int count = m_heratList.Count;
        if (changeTextPos)
        {
            SetTitleVisible(num);
        }
        GameObject heart;
        for (int i = 0; i < count; i++)
        {
            heart = m_heratList[i];

            // For example, num 2 with five hearts activates indices 0 and 1 and hides 2 to 4.
            // SetActive is called only when the state changes.
            if (i < num)
            {
                if (!heart.activeSelf)
                {
                    heart.SetActive(true);

                }
            }
            else
            {
                if (heart.activeSelf)
                    heart.SetActive(false);
            }

        }

    }

    /// <summary>
    /// Activates the title at index starNum - 1, so starNum 3 shows index 2. A starNum of 0, or one
    /// beyond the list, leaves every title hidden.
    /// </summary>
    private void SetTitleVisible(int starNum)
    {
        for (int i = 0; i < m_titleList.Count; i++)
        {
            if (i == starNum - 1)
            {
                m_titleList[i].SetActive(true);
            }
            else
            {
                if (m_titleList[i].activeSelf)
                    m_titleList[i].SetActive(false);
            }
        }
    }
}
