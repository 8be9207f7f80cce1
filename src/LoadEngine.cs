/*
 * Drives the loading scene in timed steps from Update: a short unscaled delay, config tables if
 * not yet loaded, a fixed pause, the scene's resource requests, level map setup, and finally an
 * asynchronous load of the next scene. Two bars are fed: the second creeps up by a random step
 * each frame as a visual filler, the first advances by each resource's share of 100. For the
 * "test" scene the switch waits for the map-parsed message, whose handler restores the saved
 * position and sets _isOk; other scenes set it directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// 资源加载引擎
/// 功能: 进度条平滑推进
/// </summary>
public class LoadEngine : BaseSingleSceneSingleton<LoadEngine>
{
	/// <summary>
	/// Set once everything is ready; the next Update consumes it, so the scene load starts once per
	/// raise.
	/// </summary>
	bool _isOk;
	/// <summary>
	/// Raised when configs are available; triggers LoadRes after the _startLoadTime pause.
	/// </summary>
	bool _startLoadRes; 
    float _delayLoadResTime = 0.02f; // 载表到加载资源的延迟时间
    float _timer; // 计时器

    float _loadTimer; // 加载过程的一个静止块
    float _startLoadTime = 0.5f; // 静止块

    /// <summary>
    /// True until the initial delay has elapsed, so InitLoad runs only once.
    /// </summary>
    bool _canStart = true;
    float _totalPercent;
    List<LoadRequest> _list;


    public override void Awake()
    {
        base.Awake();
        _list = new List<LoadRequest>();
        _totalPercent = 100f;

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register(MsgID.MapDataParsed, MapDataPased);
    }

    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove(MsgID.MapDataParsed, MapDataPased);
    }

    public override void Update()
    {
        base.Update();
        // Loading界面进度条平滑化推进
        if (BaseSingleSceneSingleton<Loading>.GetInstance().GetCurProgress2() <= _totalPercent)
        {
            float randomSpeed = UnityEngine.Random.Range(0.5f, 1f);
            BaseSingleSceneSingleton<Loading>.GetInstance().m_percent2 += randomSpeed;
        }



        // 静止是为了效果好看, 实际进程是需要时间的
        if (_startLoadRes)
        {
            // Unscaled time keeps the pause running even when Time.timeScale is zero.
            _loadTimer += Time.unscaledDeltaTime;
            if (_loadTimer >= _startLoadTime)
            {
                _loadTimer = 0;
                _startLoadRes = false;
                LoadRes();
            }
        }



        // 等待加载资源
        if (_canStart)
        {
            _timer += Time.unscaledDeltaTime;
            if (_timer >= _delayLoadResTime)
            {
                _canStart = false;
                _timer = 0;
                InitLoad();
            }
        }

		if (_isOk) {
			_isOk = false;
			SceneManager.LoadSceneAsync (SceneMgr.GetInstance().m_nextScene);
		}
    }

    void InitLoad()
    {
        // Configs already loaded in an earlier pass skip straight to the resource step; the tip is
        // then shown by Loading.Start instead.
        if (ConfigMgr.GetInstance().m_isLoadFinish)
        {
            _startLoadRes = true;
        }
        else
        {
            LoadTable();
        }
    }

    /// <summary>
    /// step1: 加载cfg
    /// </summary>
    void LoadTable()
    {
        // The completion callback starts the resource step and shows a tip; the per-table callback
        // is empty, so the real bar does not move while tables load.
        ConfigMgr.GetInstance().LoadTable(singleCfgLoadFinish,
            delegate ()
            {
                _startLoadRes = true;
                BaseSingleSceneSingleton<Loading>.GetInstance().DisplayTip();
            });
    }

    void singleCfgLoadFinish(int totalCfgNum)
    {
    }

    /// <summary>
    /// setp2: 资源加载
    /// </summary>
    void LoadRes()
    {
        List<LoadRequest> requests = SceneMgr.GetInstance().m_loadRequest;
        int count;
        // An empty request list still counts as one so the division never uses zero, and the whole
        // 100 is added at once. E.g. 4 requests give 25 per finished resource.
        if (requests.Count == 0)
        {
            count = 1;
        }
        else
        {
            count = requests.Count;
        }
        float singleResPercent = _totalPercent / count;
        if (requests.Count > 0)
        {
            ResMgr.GetInstance().LoadMutilRes(requests,
                delegate ()
                {
                    BaseSingleSceneSingleton<Loading>.GetInstance().m_percent += singleResPercent;
                },
                HandleAllResLoadFinish);
        }
        else
        {
            //不需要加载资源
            BaseSingleSceneSingleton<Loading>.GetInstance().m_percent += singleResPercent;
            HandleAllResLoadFinish();
        }
    }

    /// <summary>
    /// step3: 全部资源加载完成 发起触发加载下一个场景
    /// </summary>
    void HandleAllResLoadFinish()
    {
		// 选择普通关卡

        if (SceneMgr.GetInstance().m_nextScene == "test") {
            // Both map singletons are reset first because the code below only appends to their
            // lists.
            MapRoot.Instance.Reset();
            MapDataParser.Instance.Reset();
			if(PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL)
			{
				// Level maps are looked up as 920000 plus the clicked point value, and level
				// rewards as 910000 plus the same value.
				SingleMapInfo levelInfo = ConfigMgr.GetInstance().m_configParse.libMapInfo.GetInfoByID(920000 + PlayerData.GetInstance().m_curClickPointName);
				BattleData.GetInstance().Bg = levelInfo.m_bg;
				List<int> mapIds = levelInfo.m_mapList;
				// Derived from the map count: with 5 maps, (5 - 2) * 210 + 100 = 730.
				MapRoot.Instance.LevelLengh = (mapIds.Count-2) * 210 + 100;
				// 根据数据库初始化地图
				foreach(int index in mapIds)
				{
					MapDataParser.Instance.maps.Add(index);
				}

				MapRoot.Instance.LevelConfig = levelInfo.m_config;
				// A card is picked uniformly at random only when the list is non-empty; otherwise
				// LevelCardId is left untouched.
				if (levelInfo.m_cardList.Count != 0)
				{
					int randomIndex = UnityEngine.Random.Range(0, levelInfo.m_cardList.Count);
					MapRoot.Instance.LevelCardId = levelInfo.m_cardList[randomIndex];
				}
				
				MapRoot.Instance.LevelBossType = levelInfo.m_bossId;
				
				MapRoot.Instance.LevelGiftId = levelInfo.GetGiftId();
				MapRoot.Instance.LevelGiftImg = levelInfo.GetGiftPicture(MapRoot.Instance.LevelGiftId);

				MapRoot.Instance.LevelSpeed = levelInfo.m_speed;
				MapRoot.Instance.levelCoin = levelInfo.m_coinReward; 
				MapRoot.Instance.LevelCardWeight = levelInfo.m_cardWeight;
                MapRoot.Instance.LevelGiftWeight = levelInfo.m_giftWeight;
                MapRoot.Instance.LevelNoneWeight = levelInfo.m_noneWeight;

                // 得到关卡的3个奖励（icon）
                List<int> rewardIdsIcon = ConfigMgr.GetInstance().m_configParse.libLevelInfo.GetInfoByID(910000 + PlayerData.GetInstance().m_curClickPointName).m_rewardIdList;
                foreach (int id in rewardIdsIcon)
                {
                    MapRoot.Instance.rewardIdList.Add(ConfigMgr.GetInstance().m_configParse.libItemInfo.GetInfoByID(id).m_icon);
                }
                List<int> rewardIdsNum = ConfigMgr.GetInstance().m_configParse.libLevelInfo.GetInfoByID(910000 + PlayerData.GetInstance().m_curClickPointName).m_rewardNumList;
                MapRoot.Instance.rewardNumList.AddRange(rewardIdsNum);
                foreach (int index in mapIds)
                {
                    MapRoot.Instance.IdsTest.Add(index);
                }
            }
			else
			{
				// Non-level modes map to fixed ids 1 to 4; any mode not listed keeps the default
				// 1, as boss mode does.
				int netLevelId = 1;
				
				switch(PlayerData.GetInstance().m_curBattleModel)
				{
				case BattleModel.BATTLE_BOSS:
					netLevelId = 1;
					break;
				case BattleModel.BATTLE_ENDLESS:
					netLevelId = 4;
					break;
				case BattleModel.BATTLE_LIMIT:
					netLevelId = 2;
					break;
				case BattleModel.BATTLE_POWER:
					netLevelId = 3;
					break;
				}

				SingleMapInfo info = ConfigMgr.GetInstance().m_configParse.libMapInfo.GetInfoByID(netLevelId);
				BattleData.GetInstance().Bg = info.m_bg;
				List<int> mapIds = info.m_mapList;
				// 根据数据库初始化地图
				foreach(int index in mapIds)
				{
					MapDataParser.Instance.maps.Add(index);
                }
                // 添加无尽模式特殊数据
                if (netLevelId == 4)
                {
                    MapDataParser.Instance.maps.AddRange(ConfigMgr.GetInstance().m_configParse.libFever.GetInfoByID(1).m_maplist);
                    MapDataParser.Instance.maps.Add(22222);
                    MapDataParser.Instance.maps.Add(88888);
                }

                MapRoot.Instance.LevelConfig = info.m_config;
				MapRoot.Instance.LevelSpeed = info.m_speed;

                // 得到关卡的3个奖励（icon）
                List<int> rewardIdList = new List<int>();
                // Reward icons come from the level table for id 1 and from the player's limit list
                // for id 2, with none for ids 3 and 4; zero ids are skipped.
                if (netLevelId == 1)
                {
                    rewardIdList.AddRange(ConfigMgr.GetInstance().m_configParse.libLevelInfo.GetInfoByID(netLevelId).m_rewardIdList);
                }
                else if (netLevelId == 2)
                {
                    rewardIdList.AddRange(PlayerData.GetInstance().m_limitRewardIdList);
                }
                foreach (int id in rewardIdList)
                {
                    if (id != 0)
                    {
                        MapRoot.Instance.rewardIdList.Add(ConfigMgr.GetInstance().m_configParse.libItemInfo.GetInfoByID(id).m_icon);
                    }
                }
                MapRoot.Instance.rewardNumList.AddRange(ConfigMgr.GetInstance().m_configParse.libLevelInfo.GetInfoByID(netLevelId).m_rewardNumList);
                foreach (int index in mapIds)
                {
                    MapRoot.Instance.IdsTest.Add(index);
                }
            }

            // Monster prefabs are read once, through a coroutine on Android and synchronously
            // elsewhere; when already read, map XML loading starts directly. In this branch only
            // MapDataPased sets _isOk.
            if (!AllMonsterPre.GetInstance().done) {
				if (Application.platform == RuntimePlatform.Android) {
					StartCoroutine(AllMonsterPre.GetInstance().ReadPreAndroid());
				} else {
					AllMonsterPre.GetInstance().readPres ();
				}
			} else {
				MapDataParser.Instance.LoadXML();
			}
        } else {

			// Scenes other than "test" need no map data and switch on the next frame.
			_isOk = true;
		}
    }
	
	/// <summary>
	/// Resets battle data and restores the saved position for the current mode from PlayerPrefs,
	/// defaulting to -10 when nothing is stored, then releases the scene switch. Level mode keys
	/// the value by the clicked point.
	/// </summary>
	void MapDataPased(object data) {
		BattleData.GetInstance().Reset();
        // 获取之前的关卡位置
        switch (PlayerData.GetInstance().m_curBattleModel)
        {
            case BattleModel.BATTLE_BOSS:
                BattleData.GetInstance().preDiePosY = PlayerPrefs.GetFloat("bossdiepos", -10f);
                break;
            case BattleModel.BATTLE_ENDLESS:
                BattleData.GetInstance().preDiePosY = PlayerPrefs.GetFloat("endlessdiepos", -10f);
                break;
            case BattleModel.BATTLE_LIMIT:
                BattleData.GetInstance().preDiePosY = PlayerPrefs.GetFloat("limitediepos", -10f);
                break;
            case BattleModel.BATTLE_POWER:
                BattleData.GetInstance().preDiePosY = PlayerPrefs.GetFloat("powerdiepos", -10f);
                break;
            case BattleModel.BATTLE_LEVEL:
                BattleData.GetInstance().preDiePosY = PlayerPrefs.GetFloat(PlayerData.GetInstance().m_curClickPointName + "diepos", -10f);
                break;
            default:
                break;
        }
        _isOk = true;
    }
}
