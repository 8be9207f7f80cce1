using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene travel: every scene is reached through the Loading scene, which loads the next scene's
/// resources (m_loadRequest) and then the scene m_nextScene.
/// </summary>
public class SceneMgr : BaseAllSceneSingleton<SceneMgr>
{
    public GameObject m_goCurScene;
    public string m_nextScene;
    public string m_rootScene;
    /// <summary>The scene the last LoadScene left.</summary>
    public string m_lastScene;
    public List<LoadRequest> m_loadRequest = new List<LoadRequest>();

    /// <summary>
    /// Goes to the scene through Loading; with isShowDoor the door closes first.
    /// </summary>
    public void LoadScene(string name, bool isShowDoor = false)
    {
        m_lastScene = SceneManager.GetActiveScene().name;
        m_nextScene = name;
        m_loadRequest = GameTool.GetLoadRequestList(name);
        if (isShowDoor && m_goCurScene != null)
        {
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(m_goCurScene.transform.parent, "close", () =>
            {
                SceneManager.LoadScene("Loading");
            });
        }
        else
        {
            SceneManager.LoadScene("Loading");
        }
    }
}
