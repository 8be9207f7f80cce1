using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The monsters, coins and materials of the battle, laid out by MapRoot.CreateMap under
/// MapRoot.obstacles: one object each, named "monster", "coin" or "material", at its height along
/// the run. The hero's moves take them out.
/// </summary>
public class PoolRoot
{
    private static PoolRoot _instance;

    public List<GameObject> m_monsterList = new List<GameObject>();
    public List<GameObject> m_coinList = new List<GameObject>();
    public List<GameObject> m_materialList = new List<GameObject>();
    private Dictionary<GameObject, int> _scoreDic = new Dictionary<GameObject, int>();

    public static PoolRoot GetInstance()
    {
        if (_instance == null)
        {
            _instance = new PoolRoot();
        }
        return _instance;
    }

    /// <summary>Starts a battle with no monsters and coins.</summary>
    public void InitGamePools()
    {
        Destory();
    }

    public void AddMonster(float y, int score)
    {
        GameObject go = Add("monster", y);
        m_monsterList.Add(go);
        _scoreDic[go] = score;
    }

    public void AddCoin(float y)
    {
        m_coinList.Add(Add("coin", y));
    }

    public void AddMaterial(float y)
    {
        m_materialList.Add(Add("material", y));
    }

    /// <summary>The score a monster is worth.</summary>
    public int GetScore(GameObject monster)
    {
        return _scoreDic[monster];
    }

    /// <summary>Takes a monster or coin out of the battle.</summary>
    public void Remove(GameObject go)
    {
        m_monsterList.Remove(go);
        m_coinList.Remove(go);
        m_materialList.Remove(go);
        _scoreDic.Remove(go);
        Object.Destroy(go);
    }

    /// <summary>Frees every monster and coin (the battle is over).</summary>
    public void Destory()
    {
        foreach (GameObject go in m_monsterList)
        {
            Object.Destroy(go);
        }
        foreach (GameObject go in m_coinList)
        {
            Object.Destroy(go);
        }
        foreach (GameObject go in m_materialList)
        {
            Object.Destroy(go);
        }
        m_monsterList.Clear();
        m_coinList.Clear();
        m_materialList.Clear();
        _scoreDic.Clear();
    }

    private GameObject Add(string name, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(MapRoot.Instance.obstacles, false);
        go.transform.position = new Vector3(0, y, 0);
        return go;
    }
}
