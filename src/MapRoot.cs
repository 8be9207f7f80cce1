using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

/// <summary>
/// The level the next battle runs: chosen while loading, read by the battle. CreateMap lays the
/// parsed maps one after another up the run from the base height: each map's "length" (in units
/// of height) and its "monster" (with its "score"), "coin" and "material" items at their "y"
/// within it; MapEndY is where the maps laid so far end.
/// </summary>
public class MapRoot
{
    private const int DEFAULT_MONSTER_SCORE = 10;

    private static MapRoot _instance;

    public Transform managerGame;
    public Transform obstacles;
    public bool FeverOut;
    private float _baseY;

    public float MapEndY
    {
        get { return _baseY; }
    }

    public int LevelLengh;
    public LevelSpecial LevelConfig;
    public int LevelCardId;
    public int LevelBossType;
    public int LevelGiftId;
    public string LevelGiftImg;
    public float LevelSpeed;
    public int levelCoin;
    public int LevelCardWeight;
    public int LevelGiftWeight;
    public int LevelNoneWeight;
    public List<string> rewardIdList = new List<string>();
    public List<int> rewardNumList = new List<int>();
    public List<int> IdsTest = new List<int>();

    public static MapRoot Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MapRoot();
            }
            return _instance;
        }
    }

    /// <summary>The next map is laid from the start of the run.</summary>
    public void ResetBaseXY()
    {
        _baseY = 0;
    }

    public void CreateMap()
    {
        foreach (XmlDocument doc in MapDataParser.Instance.m_mapDataList)
        {
            XmlElement map = doc.DocumentElement;
            foreach (XmlElement item in map.ChildNodes.OfType<XmlElement>())
            {
                float y = _baseY + float.Parse(item.GetAttribute("y"), System.Globalization.CultureInfo.InvariantCulture);
                if (item.Name == "monster")
                {
                    int score = item.HasAttribute("score") ? int.Parse(item.GetAttribute("score")) : DEFAULT_MONSTER_SCORE;
                    PoolRoot.GetInstance().AddMonster(y, score);
                }
                else if (item.Name == "coin")
                {
                    PoolRoot.GetInstance().AddCoin(y);
                }
                else if (item.Name == "material")
                {
                    PoolRoot.GetInstance().AddMaterial(y);
                }
            }
            _baseY += float.Parse(map.GetAttribute("length"), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public void Reset()
    {
        _baseY = 0;
        LevelCardId = 0;
        LevelGiftId = 0;
        LevelGiftImg = null;
        rewardIdList.Clear();
        rewardNumList.Clear();
        IdsTest.Clear();
    }
}
