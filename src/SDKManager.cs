/*
 * Acts as a persistent singleton that connects the game to its native Android layer, carrier
 * billing, cloud storage, leaderboards and analytics. The game posts PAY_REQUEST and EXIT_REQUEST
 * messages, which this object turns into calls on the current Android activity. Results come back
 * as string callbacks and are turned into PAY_SUCCESS, PAY_FAIL or USE_CDKEY messages. Results
 * that come back asynchronously (server time, broadcast text, device ids, package config) are
 * stored in fields and singletons that other code reads later. Update reports changed leaderboard
 * scores once player data is marked ready, and the TDGA helpers flatten event parameters into one
 * key/value pair.
 */
using UnityEngine;
using System.Collections;
using cn.bmob.api;
using cn.bmob.io;
using cn.bmob.exception;
using cn.bmob.response;
using cn.bmob.http;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine.UI;

//网盟SDK
public class SDKManager : MonoBehaviour {

    /// <summary>
    /// Cleared only after TryGetNetTime fails five times in a row; any success sets it back to
    /// true.
    /// </summary>
    public bool connect = true;         //是否有网
    /// <summary>
    /// Failures still allowed before connect turns false; reset to 5 on each successful time fetch.
    /// </summary>
    int connectCounter = 5;             //连接检测次数
    private string content = string.Empty;
    private static SDKManager _instance;
    private static BmobUnity _bmob;
    private float counter;
    GameObject netBox;
    /// <summary>
    /// Set by GetBroadText once the broadcast record has loaded and the share fields below are
    /// filled.
    /// </summary>
    bool getInfoSuccess;
    /// <summary>
    /// Number of package-level entries InitPackageList creates; SplitPackageList reads a fixed 20
    /// entries, so the two must stay equal.
    /// </summary>
    int pointNum = 20;
    /// <summary>
    /// Built by PayRequest from the pay type and the server time; readable through orderID until
    /// the next request replaces it.
    /// </summary>
    private string _orderID;
    /// <summary>
    /// Last values sent to each leaderboard; KTReportScore compares against these so a score is
    /// reported only when it changes.
    /// </summary>
    int _passLevelName;
    int _totalLevelStar;
    int _endlessScore;
    int _BOSSHurtBlood;
    /// <summary>
    /// Gate for KTReportScore, set from outside; until it is true, Update sends no leaderboard
    /// reports.
    /// </summary>
    public bool isPlayerDataDone;
    /// <summary>
    /// Selects which broadcast record GetBroadText asks for; nothing in this class assigns it.
    /// </summary>
    PackageType packType;
    /// <summary>
    /// The purchase that is still waiting for a billing reply; the callbacks ignore replies while
    /// it is null and clear it once the order is settled.
    /// </summary>
    public PayData payData;
    /// <summary>
    /// One level per package id, 1-based through GetPackageLevelById; every entry is 1 until server
    /// or native config replaces it.
    /// </summary>
    List<int> packageList = new List<int>();
    /// <summary>
    /// Taken from the 21st '|' field of the package config string by SplitPackageList.
    /// </summary>
    public string giftClose = "true";
    /// <summary>
    /// The share and broadcast values below are defaults that GetBroadText overwrites from the
    /// server record.
    /// </summary>
    [HideInInspector]
    public string ShareTitle = string.Empty;
    [HideInInspector]
    public string ShareUrl = string.Empty;
    [HideInInspector]
    public string ShareDesc = string.Empty;
    [HideInInspector]
    public int ShareCD = 120;
    [HideInInspector]
    public int ShareLimit = 5;
    [HideInInspector]
    public string BroadText = string.Empty;
    /// <summary>
    /// "TEST" on the Windows player, otherwise the trimmed contents of Channel.txt; passed to the
    /// charge-request analytics call.
    /// </summary>
    string currentChannel = string.Empty;
    string uuid = string.Empty;
    string appid = string.Empty;
    /// <summary>
    /// Keeps "moren" until the native layer answers getTalkChannel; while it holds "moren",
    /// OnApplicationPause does not start or end TalkingData sessions.
    /// </summary>
    public string talkchannel = "moren";
    /// <summary>
    /// Chooses the billing branch in PayRequest; "migu" applies until the native layer answers
    /// getOperators.
    /// </summary>
    string operators = "migu";
    public string nickName = string.Empty;
    /// <summary>
    /// Cloud object id of the player; the string "null" means CreateUser has not succeeded yet.
    /// </summary>
    public static string user = "null";

    /// <summary>
    /// Shape of the activity-code server's JSON reply for JsonUtility; field names must match the
    /// reply keys exactly.
    /// </summary>
    public class ActivityCodeJs
    {
        public int error_code;
        public string error;
        public string code;
        public string award_code;
        public string uuid;
        public string appid;
        public string created_time;
    }

    /// <summary>
    /// True once the broadcast and share texts have arrived from the server.
    /// </summary>
    public bool GetInfoSuccess
    {
        get
        {
            return getInfoSuccess;
        }
    }

    public string orderID
    {
        get 
        {
            return _orderID;
        }
    }
    
    /// <summary>
    /// Lazily builds the single persistent object. SDKManager is added before BmobUnity, so Awake
    /// runs while _bmob is still unset; Awake does not touch _bmob, and Start, which does, runs
    /// later.
    /// </summary>
    public static SDKManager GetSDKManager()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject();
            _instance = go.AddComponent<SDKManager>();
            _bmob = go.AddComponent<BmobUnity>();
            _bmob.ApplicationId = "YOUR_BMOB_APPLICATION_ID";
            _bmob.RestKey = "YOUR_BMOB_REST_KEY";
            go.AddComponent<KTPlay>();
            // The billing call in PayRequest names this object as its reply target, so this name
            // must not change.
            go.name = "SDKManager";
            DontDestroyOnLoad(go);
        }
        return _instance;
    }

    /// <summary>
    /// Goes through GetSDKManager so the cloud component exists before it is returned.
    /// </summary>
    public static BmobUnity GetBmobUnity()
    {
        if (_instance == null)
        {
            _instance = GetSDKManager();
        }
        return _bmob;
    }

	/// <summary>
	/// Registration happens here, as soon as the component is added, so messages posted right after
	/// GetSDKManager are already routed to this object.
	/// </summary>
	void Awake ()
	{
        InitPackageList();
        ReadChannel();

        RegisterMsgs();
	}

	/// <summary>
	/// Asks the native activity for the app id, uuid, talk channel and operator; the answers arrive
	/// later through the same-named string methods below. It then starts the KTPlay login, the
	/// broadcast text fetch and the server-time loop.
	/// </summary>
	void Start ()
	{
        // 初始化SDK
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                CmBillingAndroid.Instance.InitializeApp();
                obj.Call("getappid");
                obj.Call("getuuid");
                obj.Call("getTalkChannel");
                obj.Call("getOperators");
            }
        }

        // The empty argument does not matter; LoginKTPlay replaces it with the TalkingData device
        // id.
        LoginKTPlay(string.Empty);

        //红字文本,根据渠道
        _instance.GetBroadText();
        // Starts a loop that keeps TimeMgr's server time current; PayRequest builds order ids from
        // that time.
        StartCoroutine(GetNetTime());
	}

    /// <summary>
    /// Android only; any reply comes back through native callbacks, not as a return value here.
    /// </summary>
    public void getConfigData()
    {
        // 获取配置数据
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj.Call("getConfigData");
            }
        }
    }

    /// <summary>
    /// Closes the TalkingData session whatever the talk channel, unlike OnApplicationPause, which
    /// skips the "moren" channel.
    /// </summary>
    void OnDestroy()
    {
        TalkingDataGA.OnEnd();
    }

    /// <summary>
    /// If Channel.txt is missing, currentChannel keeps its previous value, which starts as empty.
    /// </summary>
    public void ReadChannel()
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            currentChannel = "TEST";
            return;
        }
        string channelFile = Application.streamingAssetsPath + "/Channel.txt";
        FileInfo fileInfo = new FileInfo(channelFile);
        if (fileInfo.Exists)
        {
            string text = File.ReadAllText(channelFile);
            currentChannel = text.Trim();
        }
    }


    /// <summary>
    /// Ties the game's message names to the handlers here; PayRequest expects a PayData object and
    /// ExitMsg a boxed bool.
    /// </summary>
    void RegisterMsgs()
    {
        //支付请求
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_REQUEST", PayRequest);
        //退出
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("EXIT_REQUEST", ExitMsg);
    }

    /// <summary>
    /// Resets to pointNum entries, each set to level 1, so GetPackageLevelById has values before
    /// any config arrives.
    /// </summary>
    void InitPackageList()
    {
        packageList.Clear();
        for(int i = 0; i < pointNum; ++i)
        {
            packageList.Add(1);
        }
    }

    /// <summary>
    /// Expects at least 21 '|'-separated fields: 20 integer levels, then the gift-close flag. For
    /// example, "2|1|...|1|false" sets 20 levels and giftClose to "false". An empty string leaves
    /// the list as it was, while fewer fields or a non-number field throws.
    /// </summary>
    void SplitPackageList( string s )
    {
        if( s.Length > 0 )
        {
            packageList.Clear();
            // The list is cleared before parsing, so a bad field partway through leaves it shorter
            // than 20.
            string[] arr = s.Split('|');
            for(int i = 0; i < 20; ++i)
            {
                packageList.Add(int.Parse(arr[i].Trim()));
            }
            giftClose = arr[20];
        }
    }

    /// <summary>
    /// Ids are 1-based: id 3 reads packageList[2]. Ids past the end fall back to level 1, while 0
    /// or negative ids throw.
    /// </summary>
    public int GetPackageLevelById(int id)
    {
        if( id > packageList.Count )
        {
            return 1;
        }
        return packageList[id - 1];
    }

    //游戏支付请求,到SDK去执行
    public void PayRequest(object data)
    {
    	//支付调用,调用前先暂停游戏
		GameState.GetInstance().ApplyTimeScale(0.0f);
        //设置支付数据
        payData = (PayData)data;
        //生成订单并进行码表缓存
        PayType type = payData._payType;
        // _payId must be numeric; it picks the shop or gift config row for the first two pay
        // types.
        int id = int.Parse(payData._payId);
        string name = string.Empty;
        double price = 0;
        // Unlock and battle payments carry their own name and price. Any other type leaves name
        // empty and price 0.
        switch (type)
        {
            case PayType.Pay_Shop:
                SingleShopInfo shopData = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.GetInfoByID(id);
                string header = string.Empty;
                switch (shopData.m_type)
                {
                    case ShopType.SHOP_DIAMOND:
                        header = "钻石：";
                        break;
                    default:
                        break;
                }
                name = header + "买" + shopData.m_trueNumber + "赠" + shopData.m_plusNumber;
                price = shopData.m_cost;
                break;
            case PayType.Pay_Gift:
                SingleGiftInfo giftData = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(id);
                name = giftData.m_name.ToString();
                price = giftData.m_cost;
                break;
            case PayType.Pay_UnlockChapter:
                name = payData.payName;
                price = payData.value;
                break;
            case PayType.Pay_Battle:
                name = payData.payName;
                price = payData.value;
                break;
        }
        // The order id is the enum name followed by 17 digits, year through milliseconds, so two
        // requests in the same millisecond with the same type get the same id.
        _orderID = (type.ToString()) + BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime.ToString("yyyyMMddHHmmssfff");
        // Every request is logged to analytics as a charge before any billing starts, including
        // the test path below.
        TDGAVirtualCurrency.OnChargeRequest(_orderID, name, price, "人民币", 0.0d, currentChannel);
        //如果是在Windows平台或测试模式运行,直接返回回调来判定支付成功
        if (Application.platform == RuntimePlatform.WindowsPlayer || Macros.GetInstance().HasMacroDefine("TEST"))
        {
			//TEST平台支付，没有回调，直接调用
			PayData data2 = payData;
            // The test path reports success at once, with value set to the price from config, so
            // no native billing is involved.
            data2.value = price;
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_SUCCESS", data2);
            return;
        }
		//兼容移动阅读圈，插入F001事件调用
		MggameAgentJd(payData._payId);
        // Each operator branch maps the same payIds, in the same order, to its own billing code,
        // so a new purchasable item needs an entry in all three tables.
        using ( AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer") )
        using ( AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity") )
        {
            Debug.Log("payData._payId:" + payData._payId);
            // "000" means no code was found for this payId; it suppresses the billing call, and no
            // reply follows.
            string paycode = "000";
            // Operators that match none of the three branches make no billing call.
            if (operators.CompareTo("migu") == 0)
            {
                if (payData._payId.CompareTo("102") == 0)
                {
                    paycode = "004"; //1钻石礼包
                }
                else if (payData._payId.CompareTo("101") == 0)
                {
                    paycode = "005"; //2钻石礼包
                }
                else if (payData._payId.CompareTo("13") == 0)
                {
                    paycode = "014"; //复活
                }
                else if (payData._payId.CompareTo("17") == 0)
                {
                    paycode = "018"; //无尽续命
                }
                else if (payData._payId.CompareTo("105") == 0)
                {
                    paycode = "021"; //金币礼包1
                }
                else if (payData._payId.CompareTo("104") == 0)
                {
                    paycode = "022"; //金币礼包2
                }
                else if (payData._payId.CompareTo("103") == 0)
                {
                    paycode = "023"; //金币礼包2连续购买
                }
                else if (payData._payId.CompareTo("1") == 0)
                {
                    paycode = "024"; //盖世星杖
                }
                else if (payData._payId.CompareTo("3") == 0)
                {
                    paycode = "025"; //流云罗刹
                }
                else if (payData._payId.CompareTo("4") == 0)
                {
                    paycode = "026"; //堕天使光环
                }
                else if (payData._payId.CompareTo("5") == 0)
                {
                    paycode = "027"; //炸弹五连发
                }
                else if (payData._payId.CompareTo("6") == 0)
                {
                    paycode = "028"; //盾牌
                }
                else if (payData._payId.CompareTo("7") == 0)
                {
                    paycode = "029"; //泉水
                }
                else if (payData._payId.CompareTo("14") == 0)
                {
                    paycode = "030"; //章节解锁
                }
                else if (payData._payId.CompareTo("16") == 0)
                {
                    paycode = "031"; //开启无尽
                }
                else if (payData._payId.CompareTo("9") == 0)
                {
                    paycode = "032"; //英雄解锁
                }
                else if (payData._payId.CompareTo("10") == 0)
                {
                    paycode = "033"; //武器解锁
                }
                else
                {
                    paycode = "000";
                }
                
                if (paycode.CompareTo("000") != 0)
                {
                    // The last two arguments name this object and payCallBack, which is how the
                    // billing SDK's result gets back here.
                    CmBillingAndroid.Instance.DoBilling(true, true, paycode, string.Empty, "SDKManager", "payCallBack");
                }
            }
            else if (operators.CompareTo("dianxin") == 0)
            {
                // This branch and the next pass both the code and the game's payId to a native
                // method; the result returns through whichever callback that native code uses.
                if (payData._payId.CompareTo("102") == 0)
                {
                    //1钻石礼包
                    paycode = "TOOL1";
                }
                else if (payData._payId.CompareTo("101") == 0)
                {
                    //2钻石礼包
                    paycode = "TOOL2";
                }
                else if (payData._payId.CompareTo("13") == 0)
                {
                    //复活
                    paycode = "TOOL3";
                }
                else if (payData._payId.CompareTo("17") == 0)
                {
                    //无尽续命
                    paycode = "TOOL4";
                }
                else if (payData._payId.CompareTo("105") == 0)
                {
                    //金币礼包1
                    paycode = "TOOL5";
                }
                else if (payData._payId.CompareTo("104") == 0)
                {
                    //金币礼包2
                    paycode = "TOOL6";
                }
                else if (payData._payId.CompareTo("103") == 0)
                {
                    //金币礼包2连续购买
                    paycode = "TOOL7";
                }
                else if (payData._payId.CompareTo("1") == 0)
                {
                    //盖世星杖
                    paycode = "TOOL8";
                }
                else if (payData._payId.CompareTo("3") == 0)
                {
                    //流云罗刹
                    paycode = "TOOL9";
                }
                else if (payData._payId.CompareTo("4") == 0)
                {
                    //堕天使光环
                    paycode = "TOOL10";
                }
                else if (payData._payId.CompareTo("5") == 0)
                {
                    //炸弹五连发
                    paycode = "TOOL11";
                }
                else if (payData._payId.CompareTo("6") == 0)
                {
                    //盾牌
                    paycode = "TOOL12";
                }
                else if (payData._payId.CompareTo("7") == 0)
                {
                    //泉水
                    paycode = "TOOL13";
                }
                else if (payData._payId.CompareTo("14") == 0)
                {
                    //章节解锁
                    paycode = "TOOL14";
                }
                else if (payData._payId.CompareTo("16") == 0)
                {
                    //开启无尽
                    paycode = "TOOL15";
                }
                else if (payData._payId.CompareTo("9") == 0)
                {
                    //英雄解锁
                    paycode = "TOOL16";
                }
                else if (payData._payId.CompareTo("10") == 0)
                {
                    //武器解锁
                    paycode = "TOOL17";
                }
                else
                {
                    paycode = "000";
                }
                
                if (paycode.CompareTo("000") != 0)
                {
                    obj.Call("dianxinpay", paycode, payData._payId);
                }
            }
            else if (operators.CompareTo("liantong") == 0)
            {
                if (payData._payId.CompareTo("102") == 0)
                {
                    //1钻石礼包
                    paycode = "001";
                }
                else if (payData._payId.CompareTo("101") == 0)
                {
                    //2钻石礼包
                    paycode = "002";
                }
                else if (payData._payId.CompareTo("13") == 0)
                {
                    //复活
                    paycode = "003";
                }
                else if (payData._payId.CompareTo("17") == 0)
                {
                    //无尽续命
                    paycode = "004";
                }
                else if (payData._payId.CompareTo("105") == 0)
                {
                    //金币礼包1
                    paycode = "005";
                }
                else if (payData._payId.CompareTo("104") == 0)
                {
                    //金币礼包2
                    paycode = "006";
                }
                else if (payData._payId.CompareTo("103") == 0)
                {
                    //金币礼包2连续购买
                    paycode = "007";
                }
                else if (payData._payId.CompareTo("1") == 0)
                {
                    //盖世星杖
                    paycode = "008";
                }
                else if (payData._payId.CompareTo("3") == 0)
                {
                    //流云罗刹
                    paycode = "009";
                }
                else if (payData._payId.CompareTo("4") == 0)
                {
                    //堕天使光环
                    paycode = "010";
                }
                else if (payData._payId.CompareTo("5") == 0)
                {
                    //炸弹五连发
                    paycode = "011";
                }
                else if (payData._payId.CompareTo("6") == 0)
                {
                    //盾牌
                    paycode = "012";
                }
                else if (payData._payId.CompareTo("7") == 0)
                {
                    //泉水
                    paycode = "013";
                }
                else if (payData._payId.CompareTo("14") == 0)
                {
                    //章节解锁
                    paycode = "014";
                }
                else if (payData._payId.CompareTo("16") == 0)
                {
                    //开启无尽
                    paycode = "015";
                }
                else if (payData._payId.CompareTo("9") == 0)
                {
                    //英雄解锁
                    paycode = "016";
                }
                else if (payData._payId.CompareTo("10") == 0)
                {
                    //武器解锁
                    paycode = "017";
                }
                else
                {
                    paycode = "000";
                }
                
                if (paycode.CompareTo("000") != 0)
                {
                    obj.Call("liantongpay", paycode, payData._payId);
                }
            }
        }
    }

    /// <summary>
    /// Expects at least two '|'-separated fields; the second is "1" on success. For example, "x|1"
    /// fires PAY_SUCCESS. Any other second field hands the same payId to the native "sanfangpay"
    /// call and keeps payData for the reply that follows.
    /// </summary>
    public void payCallBack(string ret)
    {
        if (this.payData == null)
        {
            return;
        }
        string[] retArr = ret.Split('|');
        // Success listeners run before payData is cleared, so they can still read the pending
        // order through this object.
        if ("1" == retArr[1])
        {
            //先发送支付成功的信息
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_SUCCESS", this.payData);
            //发送成功后才释放payData
            if (this.payData != null)
            {
                this.payData = null;
            }
        }
        else
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj.Call("sanfangpay", this.payData._payId);
            }
        }
    }

    //Unity sdk回调函数
    public void payCallBackUnity(string ret)
    {
        // Only the exact string "success" counts as paid. Anything else fires PAY_FAIL, and
        // payData is cleared either way, so later replies for this order are dropped.
        if (this.payData == null)
        {
            return;
        }
        if (ret.CompareTo("success") == 0)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_SUCCESS", this.payData);

        }
        else
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_FAIL", this.payData);
        }
        //发送成功后才释放payData
        if (this.payData != null)
        {
            this.payData = null;
        }
    }

    //退出eventlist
    public void ExitMsg(System.Object data)
    {
        // The message data must be a boxed bool, or the cast throws. Either value ends in the same
        // native gameExit call.
        bool isExitGameRequest = (bool)data;
        if (isExitGameRequest)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj.Call("gameExit");
            }
        }
        else
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj.Call("gameExit");
            }
        }
    }

    /// <summary>
    /// Opens the billing SDK's exit dialog; the argument is not read.
    /// </summary>
    public void miguExit(string ret)
    {
        CmBillingAndroid.Instance.ExitWithUI();
    }

    public void ExitResult(string result)
    {
        GameLog.Glog(this,result);
    }

    /// <summary>
    /// Only forwards to the native mggameAgentEn hook; the result text is not inspected.
    /// </summary>
    private void PayResult(string result)
    {
        MggameAgentEn();
    }

    /// <summary>
    /// Creates the player's cloud row with starting coin, diamond and heart values, then signs up a
    /// user named by the new row id. A failure in either step returns silently, leaving user as
    /// "null" or the account without a login.
    /// </summary>
    private void CreateUser()
    {
        //创建User
        UserInfo userInfo = new UserInfo("userinfo");
        userInfo.userCoin = new BmobInt(1000000);
        userInfo.userDiamond = new BmobInt(100000);
        userInfo.userHeart = new BmobInt(60);
        _bmob.Create<UserInfo>(userInfo, (resp, exception) =>
        {

            if (exception != null)
            {
                return;
            }

            // The row id doubles as the username and is kept in PlayerPrefs for later sessions.
            user = resp.objectId;
            PlayerPrefs.SetString("username", user);

            BmobUser bmobUser = new BmobUser();
            bmobUser.username = user;
            // A password of its own, kept on the device: the id alone must not log in.
            bmobUser.password = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString("password", bmobUser.password);
            _bmob.Signup(bmobUser, (resp1, exception1) =>
            {
                if (exception1 != null)
                {

                    return;
                }
            });
        });
    }

    /// <summary>
    /// Credentials come from the static user id plus the stored password; errors are discarded.
    /// </summary>
    private void Login()
    {
        // An account signed up before it had a password of its own has its id as password.
        _bmob.Login(user, PlayerPrefs.GetString("password", user), (resp, exception) =>
        {

            if (exception != null)
            {
                return;
            }

        });
    }

    /**
     * 登录KTplay
     * @param userId 游戏账号系统的ID
     * 开发者应使用唯一用户ID作为 userid，用来确定用户账号
     */
    public void LoginKTPlay(string userId)
    {
        // The argument is overwritten, so KTPlay always logs in with the TalkingData device id.
        userId = TalkingDataGA.GetDeviceId();
        GameLog.Glog(this,"KTPlay登录 userId" + userId);
        KTAccountManager.loginWithGameUser(userId, this, onAccountManager);
    }
    /**
     * 上报KTPlay排行榜分数
     */
    void KTReportScore()
    {
        // Runs every frame from Update, but each board is sent a report only when its value
        // differs from the cached one. Because the caches start at 0, the first non-zero value
        // after startup is reported.
        if(isPlayerDataDone == false)
        {
            return;
        }
        PlayerData playerData = BaseAllSceneSingleton<PlayerData>.GetInstance();
        if(_passLevelName != playerData.m_passLevelName)
        {
            _passLevelName = playerData.m_passLevelName;
            KTPlayLeaderboard.ReportScore(_passLevelName, "CG_01", "闯关排行", this, onReportScore);
        }

        if (_totalLevelStar != playerData.m_totalLevelStar)
        {
            _totalLevelStar = playerData.m_totalLevelStar;
            KTPlayLeaderboard.ReportScore(_totalLevelStar, "XS_02", "星数排行", this, onReportScore);
        }

        if (_endlessScore != playerData.m_bestScoreEndless)
        {
            _endlessScore = playerData.m_bestScoreEndless;
            KTPlayLeaderboard.ReportScore(_endlessScore, "WJ_03", "无尽排行", this, onReportScore);
        }

        if (playerData.m_isBossModelUnlock) //开启BOSS才统计该记录
        {
            // Damage is total blood minus current blood, truncated to int: a total of 5000 with
            // 1200 left reports 3800.
            if (_BOSSHurtBlood != (int)(playerData.m_battleBossTotalBlood - playerData.m_battleBossCurBlood))
            {
                _BOSSHurtBlood = (int)(playerData.m_battleBossTotalBlood - playerData.m_battleBossCurBlood);
                KTPlayLeaderboard.ReportScore(_BOSSHurtBlood, "BS_04", "BOSS排行", this, onReportScore);
            }
        }
    }
    
   
    //排行榜回调
    void onReportScore(string param)
    {
        // Parses the KTPlay callback string; success and failure are both ignored for now.
        KTPlayLeaderboard.KTLeaderboardCallbackParams
        actParams = new KTPlayLeaderboard.KTLeaderboardCallbackParams(param);
        switch (actParams.leaderboardEventResult)
        {
            case KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.KTLeaderboardEventReportScoreSuccess:
                break;
            case KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.KTLeaderboardEventFailure:
                //排行榜提交失败
                break;
            default:
                break;
        }
    }

    /// KTPlay账号登录回调，处理登录成功和登录失败
    void onAccountManager(String param)
    {
        // Parses the login result string; events other than success and failure do nothing.
        KTAccountManager.KTAccountManagerCallbackParams
        actParams = new KTAccountManager.KTAccountManagerCallbackParams(param);
        switch (actParams.accountManagerEventResult)
        {
            case KTAccountManager.KTAccountManagerCallbackParams.KTAccountManagerEvent.KTAccountManagerEventLoginSuccess:
                {
                    nickName = actParams.oneUser.nickname;
                    // A score of 0 goes to every board on login; the real values follow from
                    // KTReportScore as they change.
                    KTPlayLeaderboard.ReportScore(0L, "CG_01", "闯关排行", this, onReportScore);
                    KTPlayLeaderboard.ReportScore(0L, "XS_02", "星数排行", this, onReportScore);
                    KTPlayLeaderboard.ReportScore(0L, "WJ_03", "无尽排行", this, onReportScore);
                    KTPlayLeaderboard.ReportScore(0L, "BS_04", "BOSS排行", this, onReportScore);
                    break;
                }
            case KTAccountManager.KTAccountManagerCallbackParams.KTAccountManagerEvent.KTAccountManagerEventFailure:
                // Failure shows a tip to the player and logs the KTPlay error code and
                // description.
                KTError playError = actParams.playError;
                FlyTip.Create("社区登录失败！");
                GameLog.Glog(this, "KTPlay登录失败!ErrorCode:" + playError.code + "ErrorDes:" + playError.description);
                break;
        }
    }

    /// <summary>
    /// Loads coin, diamond and heart from the player's cloud row into PlayerData. If the fetch
    /// fails, fixed fallback values are written instead, so the player is never left without
    /// resources.
    /// </summary>
    void InitUserInfo()
    {
        _bmob.Get<UserInfo>("UserInfo", user, ( resp, exception ) =>
            {

                if (exception != null)
                {
                    Debug.Log("查询失败, 失败原因为： " + exception.Message );
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin = 100000;
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond = 100000;
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_power = 60;
                    return;
                }

                UserInfo serverSavedUserInfo = resp;
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin = serverSavedUserInfo.userCoin.Get();
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond = serverSavedUserInfo.userDiamond.Get();
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_power = serverSavedUserInfo.userHeart.Get();
                
            });
    }

    /// <summary>
    /// Writes the given fields to the row keyed by the static user id; failures are only logged.
    /// </summary>
    public void UpdateTable(UserInfo info)
    {
        _bmob.Update("UserInfo", user, info,(resp, exception) =>
        {

            if (exception != null)
            {
                UnityEngine.Debug.Log("修改失败, 失败原因为： " + exception.Message);
                return;
            }
        });
    }

    public void UpdateUserInfo()
    {
      
    }

    /// <summary>
    /// Fetches the time page and stores its timestamp in TimeMgr. After an error or a success it
    /// restarts itself at once with no wait, so requests run back to back for as long as this
    /// object lives.
    /// </summary>
    public IEnumerator GetNetTime()
    {
        string url = "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=2";
        WWW www = new WWW(url);

        yield return www;

        // yield return on a WWW only resumes after the request ends, so isDone holds here.
        if (www.isDone)
        {
            if (www.error != null)
            {
                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_isServerUpdateTime = false;
                GameLog.Glog(this,www.error);
                www.Dispose();
                www = null;
                // On error the flag marks the stored time as not current, and the fetch is retried
                // straight away.
                StartCoroutine(GetNetTime());
                yield break;
            }

            //3163253929.6016,02-20-2070 14:52:09.6016
            //0=2033625414.8088,08-11-2034 10:36:54.8088   变快时:2033625414.8088
            string time = GetRegexStr(www.text, "0=(?<timestamp>\\d{10})\\d+").Substring(2, 10);
            //开始时间
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

            //吧时间戳转化为long 类型
            long lTime = long.Parse(time + "0000000");
            // The regex match starts with "0=", so Substring(2, 10) takes the ten seconds digits.
            // Appending seven zeros turns seconds into 100-nanosecond ticks: "0000000100" becomes
            // 1,000,000,000 ticks, which is 100 seconds. Adding them to the local-time epoch gives
            // a local DateTime.
            TimeSpan toNow = new TimeSpan(lTime);
            //保存时间
            BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime = dtStart.Add(toNow);
            // Callers check this flag to know the stored time came from the server and not from a
            // default.
            BaseAllSceneSingleton<TimeMgr>.GetInstance().m_isServerUpdateTime = true; 
            StartCoroutine(GetNetTime());
        }
    }

	/// <summary>
	/// Single attempt that also tracks connectivity: each error counts down connectCounter, and at
	/// 0 connect becomes false. A success restores both and removes the net dialog.
	/// </summary>
	public IEnumerator TryGetNetTime()
    {
        string url = "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=2";
		
        WWW www = new WWW(url);

        yield return www;

        if (www.isDone)
        {
            if (www.error != null)
            {
                connectCounter --;
                if(connectCounter <= 0)
                {
                    connect = false;
                }
            }

            if (www.error == null)
            {
                connect = true;
                connectCounter = 5;
                // Also runs when no dialog was ever shown, in which case netBox is null.
                Destroy( netBox );

                // Same timestamp parsing as in GetNetTime: ten seconds digits become ticks added
                // to the local epoch.
                string time = GetRegexStr(www.text, "0=(?<timestamp>\\d{10})\\d+").Substring(2, 10);
                //开始时间
                DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                //吧时间戳转化为long 类型
                long lTime = long.Parse(time + "0000000");
                TimeSpan toNow = new TimeSpan(lTime);
                //保存时间
                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime = dtStart.Add(toNow);
                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_isServerUpdateTime = true; 
            }
        }
    }

    /// <summary>
    /// Returns the whole text of the first match, including any literal prefix. A page with no
    /// match makes the [0] index throw.
    /// </summary>
    static string GetRegexStr(string html, string regex)
    {
        Regex r = new Regex(regex);

        Match m = r.Matches(html)[0];

        return m.Value;
    }

    /// <summary>
    /// Leaderboard reports are driven by polling player data each frame, not by events.
    /// </summary>
    void Update()
    {
       KTReportScore();  
    }

    void ShowNetBox()
    {
		// The prefab path and the "MYUI" layer must exist, and the scene must have an object named
		// "Canvas", or this throws.
		netBox = UnityEngine.Object.Instantiate(Resources.Load("Prefab/net/NetBox")) as GameObject;
        netBox.transform.parent = GameObject.Find("Canvas").transform;
        netBox.transform.localScale = new Vector3(1, 1, 1);
        netBox.transform.localPosition = new Vector3(0, 0, 0);
        netBox.layer = LayerMask.NameToLayer("MYUI");
        // Moved to last sibling so it draws above the rest of the canvas.
        netBox.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Fetches the broadcast and share texts for the current package type. On any error it calls
    /// itself again with no delay until a fetch succeeds.
    /// </summary>
    void GetBroadText()
    {
        // A packType that matches no branch leaves the id empty, so the fetch goes out with an
        // empty object id.
        string id = string.Empty;
        if (packType == PackageType.Normal)
        {
            id = "NeLEJJJW";
        }
        else if (packType == PackageType.ChuanQi)
        {
            id = "cZuy333D";
        }
        else if (packType == PackageType.Normal)
        {
            id = "TwQZCCCD";
        }
        _bmob.Get<BroadMsg>("BroadMsg", id, (resp, exception) =>
        {

            if (exception != null)
            {
                Debug.Log("查询失败, 失败原因为： " + exception.Message);
                GetBroadText();
                return;
            }
            // Marked ready before the fields are copied; the fields are filled in the same
            // callback.
            getInfoSuccess = true;
            BroadMsg serverSavedInfo = resp;
            BroadText = serverSavedInfo.txt;
            ShareDesc = serverSavedInfo.desc;
            ShareTitle = serverSavedInfo.title;
            ShareUrl = serverSavedInfo.url;
            ShareCD = serverSavedInfo.cd;
            ShareLimit = serverSavedInfo.limit;
        });
    }

    /// <summary>
    /// Loads the package-level string from the cloud and parses it with SplitPackageList, retrying
    /// at once on error; nothing in this class calls it.
    /// </summary>
    void GetPackageList()
    {
        _bmob.Get<PackageMode>("PackageMode", "pH85TTTn", (resp, exception) =>
        {

            if (exception != null)
            {
                Debug.Log("查询失败, 失败原因为： " + exception.Message);
                GetPackageList();
                return;
            }
            PackageMode serverSavedInfo = resp;
            SplitPackageList(serverSavedInfo.levelstr);
        });
    }

    /// <summary>
    /// String replies from the native layer land in this and the next setters; GiftContent waits
    /// for both ids.
    /// </summary>
    public void getappid(string id)
    {
        appid = id;
    }

    public void getuuid(string id)
    {
        uuid = id;
    }

    /// <summary>
    /// The channel reply starts the TalkingData session, so the first analytics events can only be
    /// sent after it arrives.
    /// </summary>
    public void getTalkChannel(string id)
    {
        talkchannel = id;
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", talkchannel);

        // The analytics account is the device id, the same id used for the KTPlay login.
        TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());

        GetSDKManager().TDGAAddEvent("进入游戏(NEW)");
    }

    /// <summary>
    /// Replaces the default "migu", which changes which billing branch PayRequest takes.
    /// </summary>
    public void getOperators(string id)
    {
        operators = id;
    }

    /// <summary>
    /// When either native id is still empty, this only asks for them again and redeems nothing, so
    /// the caller has to call again once the ids have arrived.
    /// </summary>
    public void GiftContent(string key)
    {
        if (appid.Length == 0 || uuid.Length == 0)
        {     
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj.Call("getappid");
                obj.Call("getuuid");
            }
        }
        else
        {
            StartCoroutine(TryActivityCode(key));
        }
    }

	/// <summary>
	/// Posts the code together with this device's appid and uuid. Every failure is reported as
	/// USE_CDKEY with the string "null", not a null reference.
	/// </summary>
	public IEnumerator TryActivityCode(string key)
	{
		string url = "http://www.activity-service.example:8080/activity/use-code/";

        
        WWWForm form = new WWWForm();
        form.AddField("code", key);
        form.AddField("appid",appid);
        form.AddField("uuid", uuid);
        WWW www = new WWW(url, form);
		
		yield return www;
		
		if (www.isDone)
		{
			if (www.error != null)
			{
				BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("USE_CDKEY", "null");
				yield break;
			}

            // Any reply that reaches this point is logged in full.
            ActivityCodeJs ac = JsonUtility.FromJson<ActivityCodeJs>(www.text);
            Debug.Log(www.text);
            // A non-null error field wins over any award code. A reply with neither field runs no
            // listener at all.
            if (ac.error != null)
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("USE_CDKEY", "null");
            }
            else if(ac.award_code!=null)
            {
                PayData pd = new PayData();

                // Award codes 101 to 108 are granted as shop purchases and 1, 3, 4 and 7 as gifts,
                // each with the same id and a price of 0. Any other code counts as a failed
                // redemption.
                if( ac.award_code.CompareTo("101") == 0 )
                {
                    //达到指定关卡奖励
                    pd._payId = "101";
                    pd._payType = PayType.Pay_Shop;

                    pd.payName = "兑换码";
                    pd.value = 0.0f;
                }
                else if( ac.award_code.CompareTo("102") == 0 )
                {
                    pd._payId = "102";
                    pd._payType = PayType.Pay_Shop;

                    pd.payName = "兑换码";
                    pd.value = 0.0f;
                }
                else if( ac.award_code.CompareTo("103") == 0 )
                {
                    pd._payId = "103";
                    pd._payType = PayType.Pay_Shop;

                    pd.payName = "兑换码";
                    pd.value = 0.0f;
                }
                else if( ac.award_code.CompareTo("104") == 0 )
                {
                    pd._payId = "104";
                    pd._payType = PayType.Pay_Shop;

                    pd.payName = "兑换码";
                    pd.value = 0.0f;
                }
                else if( ac.award_code.CompareTo("105") == 0 )
                {
                    pd._payId = "105";
                    pd._payType = PayType.Pay_Shop;

                    pd.payName = "兑换码";
                    pd.value = 0.0f;
                }
                else if( ac.award_code.CompareTo("106") == 0 )
                {
                    pd._payId = "106";
                    pd._payType = PayType.Pay_Shop;

                    pd.payName = "兑换码";
                    pd.value = 0.0f;
                }
                else if( ac.award_code.CompareTo("107") == 0 )
                {
                    pd._payId = "107";
                    pd._payType = PayType.Pay_Shop;

                    pd.payName = "兑换码";
                    pd.value = 0.0f;
                }
                else if( ac.award_code.CompareTo("108") == 0 )
                {
                    pd._payId = "108";
                    pd._payType = PayType.Pay_Shop;

                    pd.payName = "兑换码";
                    pd.value = 0.0f;
                }
                else if( ac.award_code.CompareTo("1") == 0 )
                {
                    pd._payId = "1";
                    pd._payType = PayType.Pay_Gift;

                    pd.payName = "兑换码";
                    pd.value = 0.0f;
                }
                else if( ac.award_code.CompareTo("3") == 0 )
                {
                    pd._payId = "3";
                    pd._payType = PayType.Pay_Gift;

                    pd.payName = "兑换码";
                    pd.value = 0.0f;
                }
                else if( ac.award_code.CompareTo("4") == 0 )
                {
                    pd._payId = "4";
                    pd._payType = PayType.Pay_Gift;

                    pd.payName = "兑换码";
                    pd.value = 0.0f;
                }
                else if( ac.award_code.CompareTo("7") == 0 )
                {
                    pd._payId = "7";
                    pd._payType = PayType.Pay_Gift;

                    pd.payName = "兑换码";
                    pd.value = 0.0f;
                }
                else
                {
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("USE_CDKEY", "null");
                    yield break;
                }
                
                // The reward is granted through the normal purchase-success path first, and only
                // then is the redeemed code reported to the UI.
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_SUCCESS", pd);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("USE_CDKEY", ac.code);
            }
        }
    }

	/// <summary>
	/// The native side sends the share result as a decimal number, which is cast to the enum; text
	/// that is not a number throws.
	/// </summary>
	private void ShareToWeChatCallBack(string result)
	{
		WeChat.SharedCallBack( (WeChatSharedResult)int.Parse(result) );
	}

    /// <summary>
    /// Builds a mission name from the battle mode, adding the clicked point name for level mode,
    /// and opens it in TalkingData. A mode not listed leaves the name empty.
    /// </summary>
    public void StartMission(BattleModel model)
    {
        string missionName = string.Empty;
        switch (model)
        {
            case BattleModel.BATTLE_BOSS:
                missionName = "BOSS模式";
                break;
            case BattleModel.BATTLE_LIMIT:
                missionName = "限时模式";
                break;
            case BattleModel.BATTLE_ENDLESS:
                missionName = "无尽模式";
                break;
            case BattleModel.BATTLE_LEVEL:
                missionName = "关卡" + BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName.ToString();
                break;
        }
        TDGAMission.OnBegin(missionName);
    }

    /// <summary>
    /// Data must be a PassData. The mission name is built the same way as in StartMission, so a
    /// label changed in one place must be changed in both or begin and end will carry different
    /// names.
    /// </summary>
    public void EndMission(object data)
    {
        PassData pd = (PassData)data;
        string missionName = string.Empty;
        switch (pd.model)
        {
            case BattleModel.BATTLE_BOSS:
                missionName = "BOSS模式";
                break;
            case BattleModel.BATTLE_LIMIT:
                missionName = "限时模式";
                break;
            case BattleModel.BATTLE_ENDLESS:
                missionName = "无尽模式";
                break;
            case BattleModel.BATTLE_LEVEL:
                missionName = "关卡" + BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName.ToString();
                break;
        }
        // A win completes the mission and a death fails it with a fixed reason. Exiting does not
        // close the mission; it sends a separate event with the pass data's dictionary.
        switch (pd.reason)
        {
            case ExitBattleReason.WIN:
                TDGAMission.OnCompleted(missionName);
                break;
            case ExitBattleReason.FAILED:
                TDGAMission.OnFailed(missionName, "死亡");
                break;
            case ExitBattleReason.EXIT:
                TalkingDataGA.OnEvent("退出关卡", pd.dic);
                break;
        }
    }
    
    /// <summary>
    /// An empty native reply triggers another config request straight away; any other reply
    /// replaces the package levels.
    /// </summary>
    void MggameOnResult(string data)
    {
        if (data == string.Empty)
        {
            MggameGetConfig();
            GameLog.Glog(this, "MggameOnResult:Get Data Failed!");
        }
        else
        {
            SplitPackageList(data);
            GameLog.Glog(this, "MggameOnResult:" + data);
        }
    }

    /// <summary>
    /// Request only; the answer comes back through MggameOnResult.
    /// </summary>
    void MggameGetConfig()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj.Call("mggameGetConfig");
            }
        }
    }

    /// <summary>
    /// Sent with the payId before native billing starts in PayRequest; it does nothing off Android.
    /// </summary>
    void MggameAgentJd(string id)
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using(AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj.Call("mggameAgentJd", id);
            }
        }
    }

    void MggameAgentEn()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj.Call("mggameAgentEn");
            }
        }
    }

    /// <summary>
    /// Pausing ends the TalkingData session and resuming starts it again, except on the default
    /// "moren" channel. On pause it also stores a readable name for the next scene under "quitPos".
    /// </summary>
    void OnApplicationPause(bool state)
    {

        if (state)
        {
            if (talkchannel.CompareTo("moren") != 0)
            {
                TalkingDataGA.OnEnd();
            }

            string quitScene = string.Empty;
            // Scene names not in the list are saved as the unknown label.
            switch(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene)
            {
                case "BattleBoss":
                    quitScene = "BOSS模式";
                    break;
                case "BattleLimit":
                    quitScene = "限时模式";
                    break;
                case "EndBoss":
                    quitScene = "BOSS模式结算";
                    break;
                case "EndEndless":
                    quitScene = "无尽模式结算";
                    break;
                case "HeroInfo":
                    quitScene = "英雄详情";
                    break;
                case "EndLimite":
                    quitScene = "限时模式结算";
                    break;
                case "Loading":
                    quitScene = "Loading";
                    break;
                case "Lose":
                    quitScene = "失败结算";
                    break;
                case "Main":
                    quitScene = "主场景";
                    break;
                case "SelectLevel":
                    quitScene = "关卡选择";
                    break;
                case "GameStart":
                    quitScene = "开始界面";
                    break;
                case "test":
                    quitScene = "战斗场景";
                    break;
                case "WeaponSelect":
                    quitScene = "武器";
                    break;
                case "Win":
                    quitScene = "胜利结算";
                    break;
                default:
                    quitScene = "未知";
                    break;
            }
            PlayerPrefs.SetString("quitPos", quitScene);
        }
        else
        {
            if (talkchannel.CompareTo("moren") != 0)
            {
                TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", talkchannel);
            }
        }
    }

	//TalkingData
	public void TDGAAddEvent(string eventName)
	{
        // Analytics failures are caught and logged so they never interrupt gameplay. Each overload
        // logs with its own suffix, so the log shows which one failed.
        try
        {
            TalkingDataGA.OnEvent(eventName, new Dictionary<string, object>());
        }
        catch (Exception ex)
        {
            GameLog.Glog(this, "TDGAAddEvent:" + ex.Message);
        }
	}

    /// <summary>
    /// The value is sent as text; a null value throws inside the try and is only logged.
    /// </summary>
    public void TDGAAddEvent(string eventName, string key, System.Object value)
	{
        try
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add(key, value.ToString());
            TalkingDataGA.OnEvent(eventName, dic);
        }
        catch (Exception ex)
        {
            GameLog.Glog(this, "TDGAAddEvent_1:" + ex.Message);
        }
	}

    /// <summary>
    /// Both pairs are folded into one entry with "-" between the parts. For example, ("level", 3,
    /// "hero", "A") becomes {"level-hero": "3-A"}, so the event always carries a single parameter.
    /// </summary>
    public void TDGAAddEvent(string eventName, string key1, System.Object value1, string key2, System.Object value2)
    {
        try
        {
            string keyString = string.Empty;
            string valueString = string.Empty;
            keyString += key1;
            valueString += value1.ToString();
            keyString += "-";
            valueString += "-";
            keyString += key2;
            valueString += value2.ToString();
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add(keyString, valueString);
            TalkingDataGA.OnEvent(eventName, dic);
        }
        catch (Exception ex)
        {
            GameLog.Glog(this, "TDGAAddEvent_2:" + ex.Message);
        }
    }

    public void TDGAAddEvent(string eventName, string key1, System.Object value1, string key2, System.Object value2, string key3, System.Object value3)
    {
        try
        {
            string keyString = string.Empty;
            string valueString = string.Empty;
            keyString += key1;
            valueString += value1.ToString();
            keyString += "-";
            valueString += "-";
            keyString += key2;
            valueString += value2.ToString();
            keyString += "-";
            valueString += "-";
            keyString += key3;
            valueString += value3.ToString();
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add(keyString, valueString);
            TalkingDataGA.OnEvent(eventName, dic);
        }
        catch (Exception ex)
        {
            GameLog.Glog(this, "TDGAAddEvent_3:" + ex.Message);
        }
    }

    /// <summary>
    /// Puts the device id and a fixed platform value in front of the pair, joined the same way with
    /// "-".
    /// </summary>
    public void TDGAAddEventWithAccountInfo(string eventName)
    {
        try
        {
            string keyString = string.Empty;
            string valueString = string.Empty;
            keyString += "账号ID";
            valueString += TalkingDataGA.GetDeviceId();
            keyString += "-";
            valueString += "-";
            keyString += "平台ID";
            valueString += "安智";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add(keyString, valueString);
            TalkingDataGA.OnEvent(eventName, dic);
        }
        catch (Exception ex)
        {
            GameLog.Glog(this, "TDGAAddEventWithAccountInfo:" + ex.Message);
        }
    }

    /// <summary>
    /// Adds one caller pair after the device id and platform value, giving a three-part key and
    /// value.
    /// </summary>
    public void TDGAAddEventWithAccountInfo(string eventName, string key1, System.Object value1)
    {
        try
        {
            string keyString = string.Empty;
            string valueString = string.Empty;
            keyString += "账号ID";
            valueString += TalkingDataGA.GetDeviceId();
            keyString += "-";
            valueString += "-";
            keyString += "平台ID";
            valueString += "安智";
            keyString += "-";
            valueString += "-";
            keyString += key1;
            valueString += value1.ToString();
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add(keyString, valueString);
            TalkingDataGA.OnEvent(eventName, dic);
        }
        catch (Exception ex)
        {
            GameLog.Glog(this, "TDGAAddEventWithAccountInfo_1:" + ex.Message);
        }
    }

    /// <summary>
    /// Same layout with two caller pairs appended, four parts in all.
    /// </summary>
    public void TDGAAddEventWithAccountInfo(string eventName, string key1, System.Object value1, string key2, System.Object value2)
    {
        try
        {
            string keyString = string.Empty;
            string valueString = string.Empty;
            keyString += "账号ID";
            valueString += TalkingDataGA.GetDeviceId();
            keyString += "-";
            valueString += "-";
            keyString += "平台ID";
            valueString += "安智";
            keyString += "-";
            valueString += "-";
            keyString += key1;
            valueString += value1.ToString();
            keyString += "-";
            valueString += "-";
            keyString += key2;
            valueString += value2.ToString();
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add(keyString, valueString);
            TalkingDataGA.OnEvent(eventName, dic);
        }
        catch (Exception ex)
        {
            GameLog.Glog(this, "TDGAAddEventWithAccountInfo_2:" + ex.Message);
        }
    }

    /// <summary>
    /// Same layout with three caller pairs appended, five parts in all.
    /// </summary>
    public void TDGAAddEventWithAccountInfo(string eventName, string key1, System.Object value1, string key2, System.Object value2, string key3, System.Object value3)
    {
        try
        {
            string keyString = string.Empty;
            string valueString = string.Empty;
            keyString += "账号ID";
            valueString += TalkingDataGA.GetDeviceId();
            keyString += "-";
            valueString += "-";
            keyString += "平台ID";
            valueString += "安智";
            keyString += "-";
            valueString += "-";
            keyString += key1;
            valueString += value1.ToString();
            keyString += "-";
            valueString += "-";
            keyString += key2;
            valueString += value2.ToString();
            keyString += "-";
            valueString += "-";
            keyString += key3;
            valueString += value3.ToString();
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add(keyString, valueString);
            TalkingDataGA.OnEvent(eventName, dic);
        }
        catch (Exception ex)
        {
            GameLog.Glog(this, "TDGAAddEventWithAccountInfo_3:" + ex.Message);
        }
    }

    /// <summary>
    /// Logs a "type-amount" event and also records the amount as a virtual-currency reward. num
    /// must convert to double, or the reward call throws and is only logged.
    /// </summary>
    public void TDGAAddObtainDiamondEvent(string pos, System.Object num)
    {
        try
        {
            Dictionary<string/*参数名必须String*/, System.Object/*参数值支持String，Integer，Long*/> dic = new Dictionary<string, System.Object>();
            string key = string.Empty;
            string value = string.Empty;
            key = "类型";
            value = pos;
            key += "-";
            value += "-";
            key += "数量";
            value += num.ToString();
            dic.Add(key, value);
            TalkingDataGA.OnEvent("获得钻石", dic);
            TDGAVirtualCurrency.OnReward((Convert.ToDouble(num)), pos);
        }
        catch (Exception ex)
        {
            GameLog.Glog(this, "TDGAAddObtainDiamondEvent:" + ex.Message);
        }
    }

    /// <summary>
    /// Besides the custom event, records one purchase of an item named after pos, costing num.
    /// </summary>
    public void TDGAAddConsumeDiamondEvent(string pos, System.Object num)
    {
        try
        {
            Dictionary<string/*参数名必须String*/, System.Object/*参数值支持String，Integer，Long*/> dic = new Dictionary<string, System.Object>();
            string key = string.Empty;
            string value = string.Empty;
            key = "类型";
            value = pos;
            key += "-";
            value += "-";
            key += "数量";
            value += num.ToString();
            dic.Add(key, value);
            TalkingDataGA.OnEvent("消耗钻石", dic);
            TDGAItem.OnPurchase(pos, 1, Convert.ToDouble(num));
        }
        catch (Exception ex)
        {
            GameLog.Glog(this, "TDGAAddConsumeDiamondEvent:" + ex.Message);
        }
    }

     /// <summary>
     /// Coin gains and spends in this and the next method only send the custom event; no currency
     /// or item call is made.
     /// </summary>
     public void TDGAAddObtainCoinEvent(string pos, System.Object num)
    {
        try
        {
        Dictionary<string/*参数名必须String*/, System.Object/*参数值支持String，Integer，Long*/> dic = new Dictionary<string, System.Object>();
        string key = string.Empty;
        string value = string.Empty;
        key = "类型";
        value = pos;
        key += "-";
        value += "-";
        key += "数量";
        value += num.ToString();
        dic.Add(key, value);
        TalkingDataGA.OnEvent("获得金币", dic);
        }
        catch (Exception ex)
        {
            GameLog.Glog(this, "TDGAAddObtainCoinEvent:" + ex.Message);
        }
    }

     public void TDGAAddConsumeCoinEvent(string pos, System.Object num)
    {
        try
        {
            Dictionary<string/*参数名必须String*/, System.Object/*参数值支持String，Integer，Long*/> dic = new Dictionary<string, System.Object>();
            string key = string.Empty;
            string value = string.Empty;
            key = "类型";
            value = pos;
            key += "-";
            value += "-";
            key += "数量";
            value += num.ToString();
            dic.Add(key, value);
            TalkingDataGA.OnEvent("消耗金币", dic);
        }
        catch (Exception ex)
        {
            GameLog.Glog(this, "TDGAAddConsumeCoinEvent:" + ex.Message);
        }
    }

    /// <summary>
    /// Makes no platform check, so it relies on an Android activity being present.
    /// </summary>
    public void ShowPhoneView(string phoneNum)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            obj.Call("ShowPhoneView", phoneNum);
        }
    }
}
