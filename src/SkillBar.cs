/*
 * Fills a fixed row of skill grids from a list of skill ids: grids with a matching index are shown
 * and initialised, extra grids are hidden, and ids beyond the grid count are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 能力bar
/// </summary>
public class SkillBar : MonoBehaviour
{

    public List<SkillGrid> m_gridList;

    /// <summary>
    /// 初始化bar
    /// </summary>
    /// <param name="idList">技能道具id</param>
    /// <param name="nextIdList">技能道具id</param>
    public void InitView(List<int> idList, List<int> nextIdList)
    {
        for (int i = 0; i < m_gridList.Count; ++i)
        {
            if (i < idList.Count)
            {
				m_gridList[i].gameObject.SetActive(true);
				// With a next list, the id passed on is idList[i] itself when that value appears
				// in nextIdList, else -1; a null list always passes -1.
				if (nextIdList != null)
				{
	                int nextId = -1;
	                for (int j = 0; j < nextIdList.Count; ++j)
	                {
	                    if (nextIdList[j] == idList[i])
	                    {
	                        nextId = nextIdList[j];
	                        break;
	                    }
	                }
	                m_gridList[i].InitView(idList[i], nextId);
				}
				else
				{
					m_gridList[i].InitView(idList[i], -1);
				}
            }
            else
            {
                m_gridList[i].gameObject.SetActive(false);
            }
        }
    }
}
