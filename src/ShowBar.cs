using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of rewards on an end screen: for each, its icon (path + id, at scale) under its count
/// ("xN", none without counts), one after another interval seconds apart; rewards not got (isGot
/// false, such as a lost level's) are grayed.
/// </summary>
public class ShowBar : MonoBehaviour
{
    public Text m_itemTemplate;

    public void Refresh(List<string> resIdList, string path, float scale, List<int> countList, bool isGot, float interval)
    {
        m_itemTemplate.gameObject.SetActive(false);
        StartCoroutine(ShowItems(resIdList, path, scale, countList, isGot, interval));
    }

    private IEnumerator ShowItems(List<string> resIdList, string path, float scale, List<int> countList, bool isGot, float interval)
    {
        for (int i = 0; i < resIdList.Count; i++)
        {
            Text item = Instantiate(m_itemTemplate, transform);
            item.gameObject.SetActive(true);
            item.text = countList == null ? string.Empty : "x" + countList[i];
            item.color = isGot ? Color.white : Color.gray;
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(new LoadRequest(resIdList[i], path + resIdList[i]), item.transform, null, scale);
            yield return new WaitForSeconds(interval);
        }
    }
}
