/// <summary>
/// The title scene: starts the managers that live through every scene, then goes on to Main.
/// </summary>
public class GameStart : BaseScene<GameStart>
{
    public override void Start()
    {
        base.Start();
        SoundManager.GetInstance();
        BaseAllSceneSingleton<TimeMgr>.GetInstance();
        BaseAllSceneSingleton<ShopMgr>.GetInstance();
        BaseAllSceneSingleton<GiftMgr>.GetInstance();
        SDKManager.GetSDKManager();
        BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("Main");
    }
}
