using System.Collections.Generic;

/// <summary>
/// The level the next battle runs: chosen while loading, read by the battle.
/// </summary>
public class MapRoot
{
    private static MapRoot _instance;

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

    public void Reset()
    {
        LevelCardId = 0;
        LevelGiftId = 0;
        LevelGiftImg = null;
        rewardIdList.Clear();
        rewardNumList.Clear();
        IdsTest.Clear();
    }
}
