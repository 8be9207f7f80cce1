using System.Collections;
using UnityEngine;

/// <summary>
/// Reads the monster prefabs once before the first battle, then has the maps parsed.
/// </summary>
public class AllMonsterPre
{
    private static AllMonsterPre _instance;

    public bool done;

    public static AllMonsterPre GetInstance()
    {
        if (_instance == null)
        {
            _instance = new AllMonsterPre();
        }
        return _instance;
    }

    public void readPres()
    {
        done = true;
        MapDataParser.Instance.LoadXML();
    }

    public IEnumerator ReadPreAndroid()
    {
        yield return null;
        readPres();
    }
}
