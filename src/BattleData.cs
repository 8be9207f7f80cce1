/// <summary>
/// The state of the current battle.
/// </summary>
public class BattleData
{
    private static BattleData _instance;

    public string Bg;
    public float preDiePosY;
    public bool GameOver;

    public static BattleData GetInstance()
    {
        if (_instance == null)
        {
            _instance = new BattleData();
        }
        return _instance;
    }

    /// <summary>
    /// Clears the state of the last battle; the background stays, it is chosen before.
    /// </summary>
    public void Reset()
    {
        preDiePosY = -10f;
        GameOver = false;
    }
}
