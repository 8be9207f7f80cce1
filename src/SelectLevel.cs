/*
 * Drives the level-selection scene. Start reads the saved map and point ids and picks which map
 * index to center on: a map requested by another scene, a pending auto-move target after a win, or
 * the current map. InitView then builds a five-slot window of LevelMap instances around that
 * index, and slot 1 holds the centered map. LoadMap later slides the window by one in either
 * direction while keeping its length, and it fills slots with no prefab with null. Update
 * refreshes the gift buttons every frame, and the navigation handlers change scenes behind a
 * closing door animation. Message-center listeners registered in Start are removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class SelectLevel : BaseScene<SelectLevel> {
	/// <summary>
	/// These ids are looked up in the gift config. Button 1 offers WEAPON_GIFT_ID, button 2 shows
	/// HERO_GIFT_ID until that one-time gift is sold and LEVEL_GIFT_ID after that, and
	/// FRESH_GIFT_ID backs the new-player button.
	/// </summary>
	private  static int WEAPON_GIFT_ID = 9;
    private  static int HERO_GIFT_ID = 6;
    private static int FRESH_GIFT_ID = 1;
    private static int LEVEL_GIFT_ID = 3;

	public Transform m_ctHead;
	public Transform m_ctWeapon;
	public GameObject m_goAdd;



	public GameObject m_ctBox;

	public GameObject m_goTip;
    public GameObject m_goWeaponTip;

	public BottomRegion m_bottomRegion;
	public UnityEngine.UI.Text m_tfTitel;

	public MapControl m_mapControl;
	public Transform m_trfCtMap;

	/// <summary>
	/// This is the sliding window of loaded maps, filled in InitView and shifted by LoadMap. Slots
	/// can be null where no prefab exists for that index, so readers must skip nulls.
	/// </summary>
	[HideInInspector]
	public List<LevelMap> m_mapList;

	public MyButton m_bt1;
	public MyButton m_bt2;
    public MyButton m_btTimeLimitGift;
    public MyButton m_newGift;
    public GameObject m_JumpGuideBt;

	//天空
	public List<GameObject> m_goSkyList;

	private int _curMapId;
	private int _curPointId;
	private int _curMapIndex;
	/// <summary>
	/// Map index the window is centered on at startup; InitView loads indices _jumpIndex-1 through
	/// _jumpIndex+3.
	/// </summary>
	private int _jumpIndex;
	/// <summary>
	/// Starts at 0, which differs from LEVEL_GIFT_ID, so the first Update always resolves which
	/// gift button 2 offers.
	/// </summary>
	private int _curGift2_ID;
	/// <summary>
	/// Together with _lastIcon, this remembers which icon is currently instantiated under m_bt2, so
	/// the icon is rebuilt only when the chosen gift changes.
	/// </summary>
	private int _lastGift2_ID;
	private string _lastIcon;
	/// <summary>
	/// Lets OnClickBtBack start only one door-close and scene load, however often it is pressed.
	/// </summary>
	private bool _canLoadScene = true;

    public override void Awake()
    {
        base.Awake();
		m_mapList = new List<LevelMap>(); 
		// Assigns OnClickBtBack to the inherited _dgtBackKey delegate, so that path and the back
		// button share one handler.
		_dgtBackKey = OnClickBtBack;
        
	}

	public override void Start() {
		base.Start();
        //埋点：玩家进入关卡模式（NEW）
        SDKManager.GetSDKManager().TDGAAddEvent("玩家进入关卡模式");
		InitListener ();
		// Scrolling is allowed, but mouse scrolling stays off until OnClickForScroll turns it on.
		BaseAllSceneSingleton<PlayerData>.GetInstance ().m_canScroll = true;
		BaseAllSceneSingleton<PlayerData>.GetInstance ().m_canScrollByMouse = false;

		_curMapId = BaseAllSceneSingleton<PlayerData>.GetInstance ().GetDataInt ("curLevelMap");
		_curPointId = BaseAllSceneSingleton<PlayerData>.GetInstance ().GetDataInt ("curLevelPoint");
		print (_curMapId);
		print (_curPointId);
		// Converts the saved map id into its position in the chapter list, which is the index
		// space used for m_mapDataList and the prefab names.
		_curMapIndex = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libChapterInfo.GetMapIndexById (_curMapId);
		print (_curMapIndex);

		//如果是从其他界面通过跳转到达的,则需要相应的变化 
		if (BaseAllSceneSingleton<PlayerData>.GetInstance ().m_jumpMapId == 0) {//是本scen跳转的
			if (BaseAllSceneSingleton<PlayerData>.GetInstance ().m_canAutoMoveMap) {//如果是自动向后移动
				_jumpIndex = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libChapterInfo.GetMapIndexById (BaseAllSceneSingleton<PlayerData>.GetInstance ().m_autoMoveMapId);
			} else {
				_jumpIndex = _curMapIndex;
			}
		} else {//别的Scene跳转的
			_jumpIndex = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libChapterInfo.GetMapIndexById (BaseAllSceneSingleton<PlayerData>.GetInstance ().m_jumpMapId);
			BaseAllSceneSingleton<PlayerData>.GetInstance ().m_jumpMapId = 0;
		}

		InitView ();


        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", new MicData("bgMap", true));

        SDKManager.GetSDKManager().getConfigData();
        // Invoke calls showGift by name after one second, so renaming that method silently stops
        // the popup.
        Invoke("showGift", 1f);

        // Step 115 is the step onClickJumpGuide sets, so once the guide has reached it, the skip
        // button is hidden.
        int curStepId = GuideManager.GetInstance().GetCurStep();
        if (curStepId == 115)
        {
            m_JumpGuideBt.SetActive(false);
        }
    }

    /// <summary>
    /// Opens gift 7 unless giftClose is "true", or unless a guide is active while couldGuide is
    /// set. Once gift 7 has m_buyTime set and its sign record is marked signed, it never pops up
    /// again.
    /// </summary>
    public void showGift()
    {
        if (SDKManager.GetSDKManager().giftClose.CompareTo("true") != 0)
        {
            if (!GuideManager.GetInstance().IsGuideActive() || !GuideManager.couldGuide)
            {
                SingleGiftInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(7);
                DBSingleSign signDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, info.m_id);
                //经典礼包购买过后就再也不会弹出
                if ((info.m_buyTime) && signDB.m_isSigned)
                    return;

                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", info);
                GiftBox.whereInto = "选关界面";
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面点击限时礼包");
            }
        }
       

    }


    /// <summary>
    /// Runs every frame, so the gift buttons follow purchases and timers without any explicit
    /// refresh call.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (BaseAllSceneSingleton<GiftMgr>.GetInstance().IsTimeLimitedGiftActived())
        {
            m_btTimeLimitGift.gameObject.SetActive(true);
        }
        else
        {
            m_btTimeLimitGift.gameObject.SetActive(false);
        }

        //判断新手礼包是否显示
        SingleGiftInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(FRESH_GIFT_ID);
        DBSingleSign signDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, info.m_id);
        //新手礼包如果已经开通, 则下面不显示新手礼包
        if ((!info.m_buyTime) || (!signDB.m_isSigned))
        {
            m_newGift.gameObject.SetActive(true);
        }
        else
        {
            m_newGift.gameObject.SetActive(false);
        }

        // When _curGift2_ID reaches LEVEL_GIFT_ID, this block is skipped for the rest of the
        // scene, so button 2 keeps the level gift.
        if (_curGift2_ID != LEVEL_GIFT_ID)
        {
            //判断返回的条件
            if (BaseAllSceneSingleton<GiftMgr>.GetInstance().IsOneTimeGiftSold(HERO_GIFT_ID))
            {
                _curGift2_ID = LEVEL_GIFT_ID;
            }
            else
            {
                _curGift2_ID = HERO_GIFT_ID;
            }
            
            //显示对应图片
            if (_lastGift2_ID != _curGift2_ID)
            {
                SingleGiftInfo gift2Info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(_curGift2_ID);
                if (m_bt2.transform.childCount > 0)
                {
                    // The previous icon is found by its prefab name plus Unity's "(Clone)" suffix,
                    // so that child must keep its instantiated name.
                    Destroy(m_bt2.transform.FindChild(_lastIcon + "(Clone)").gameObject);
                }
                GameTool.AddPrefab(gift2Info.m_icon, "Prefab/gift/", m_bt2.transform);
                _lastIcon = gift2Info.m_icon;
                _lastGift2_ID = _curGift2_ID;
            }
        }
        
    }

	/// <summary>
	/// Each registration here must be removed in OnDestroy with the same event name and delegate.
	/// </summary>
	private void InitListener() {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateCoin", HandleUpdateCoinAndItem);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateItem", HandleUpdateCoinAndItem);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateTipForWeapon", HandleUpdateTipForWeapon);
	}

	/// <summary>
	/// The parameter is ignored: coin and item changes only re-evaluate the hero tip, and InitView
	/// calls this with null to set the initial state.
	/// </summary>
	private void HandleUpdateCoinAndItem(System.Object param ) {
		BaseAllSceneSingleton<TipMgr> .GetInstance().SetTipVisible(m_goTip,ButtonType.bt_hero);
	}

    private void HandleUpdateTipForWeapon(System.Object param) {
        BaseAllSceneSingleton<TipMgr>.GetInstance().SetTipVisible(m_goWeaponTip, ButtonType.bt_weapon);
    }

	/// <summary>
	/// Re-reads the saved map and point ids and recomputes the map index, without rebuilding the
	/// map window.
	/// </summary>
	public void RefreshData() {
		_curMapId = BaseAllSceneSingleton<PlayerData>.GetInstance ().GetDataInt ("curLevelMap");
		_curPointId = BaseAllSceneSingleton<PlayerData>.GetInstance ().GetDataInt ("curLevelPoint");
		_curMapIndex = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libChapterInfo.GetMapIndexById (_curMapId);
	}

	public void InitView(){
		//头像
		string headId = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libHeroInfo.GetHeadIdById (BaseAllSceneSingleton<PlayerData>.GetInstance ().m_curFightingHeroId);
		LoadRequest req = new LoadRequest (headId, "Prefab/head/" + headId);
		BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(req,m_ctHead,null,1f);

		//武器
		
		int weaponId = BaseAllSceneSingleton<PlayerData>.GetInstance ().GetCurWeaponId();
		// A weapon id of -1 means no weapon is equipped; the add icon then stays visible and no
		// weapon icon is loaded.
		if (weaponId != -1) {
			m_goAdd.SetActive (false);
			SingleWeaponInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libWeaponInfo.GetInfoByID (weaponId);
			LoadRequest weaponReq = new LoadRequest (info.m_resId, "Prefab/weapon/" + info.m_resId);
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(weaponReq,m_ctWeapon,null,1f);
		}

		HandleUpdateCoinAndItem(null);
		HandleUpdateTipForWeapon(null);

		//地图生成
		for (int i = _jumpIndex - 1; i < _jumpIndex + 4; i++) {

			UnityEngine.Object mapPrefab;

			// Names are padded to three digits: index 7 gives levelMap007 and index 12 gives
			// levelMap012. With _jumpIndex 0, the first index is -1, giving levelMap00-1, and that
			// slot becomes null if no resource has that name.
			if (i < 10) {
				mapPrefab = BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory( "levelMap00" + i);
			} else {
				mapPrefab = BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory( "levelMap0" + i);
			}

			if (mapPrefab != null) {
				LevelMap map = UnityEngine.Object.Instantiate(mapPrefab as GameObject).GetComponent<LevelMap>();
				map.InitMap(BaseAllSceneSingleton<PlayerData>.GetInstance().m_mapDataList[i]);
				m_mapList.Add(map);
				map.transform.SetParent(m_trfCtMap, false);
				// Each later map is moved to the front of the container's child order, so the last
				// map loaded is drawn first.
				map.transform.SetAsFirstSibling();
			} else {
				m_mapList.Add(null);
			}
		}

		// InitMaps runs only after all five slots, including nulls, have been added.
		m_mapControl.InitMaps ();

		//开门动画
		BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "open", delegate() {
			if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_canAutoMoveMap) {
				OnClickDownMouseTrigger();
				m_mapControl.AutoMoveAfterWin(10);
			}
		});

		//check auto到关卡id
		if (!BaseAllSceneSingleton<PlayerData>.GetInstance().m_canAutoMoveMap) {
			AutoOpenReadyPanel();
		}

        SingleGiftInfo weaponGiftInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(WEAPON_GIFT_ID);
        GameTool.AddPrefab(weaponGiftInfo.m_icon, "Prefab/gift/", m_bt1.transform);




    }

    //自动打开前往关卡的信息面板
	public void AutoOpenReadyPanel() {
		// m_openInfoForLevel gates the panel and also disables scrolling. With
		// m_openInfoForCurLevel set, the flag is cleared and the panel opens for
		// m_curClickPointName itself; otherwise it opens for the next point, so name 4 opens point
		// 5. Both cases read m_mapList[1].
		if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_openInfoForLevel) {
			BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
			if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_openInfoForCurLevel) {
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_openInfoForCurLevel = false;
				m_mapList[1].OpenReadyPanelByPointId(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName.ToString());
			} else {
				
				m_mapList[1].OpenReadyPanelByPointId((BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName + 1).ToString());
			}
			
			
		}
	}

	//预加载地图
	public void LoadMap(string id, bool isInsertTop, Action<LevelMap> dgtAfterLoad) {
		UnityEngine.Object mapPrefab = BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory( id);
		int len = m_mapList.Count - 1;
		if (mapPrefab != null) {
			LevelMap map = UnityEngine.Object.Instantiate(mapPrefab as GameObject).GetComponent<LevelMap>();

			if (isInsertTop) {
				if (m_mapList[len] != null) {
					Destroy(m_mapList[len].gameObject);	
				} 
				m_mapList.RemoveAt(len);
				m_mapList.Insert(0, map);
				map.transform.SetParent(m_trfCtMap, false);

				//使得m_mapList[1]的_index不变
				map.InitMap(BaseAllSceneSingleton<PlayerData>.GetInstance().m_mapDataList[m_mapList[1].m_index - 1]);
				map.transform.SetAsLastSibling();
			} else {
				if (m_mapList[0] != null) {
					Destroy(m_mapList[0].gameObject);	
				}
				m_mapList.RemoveAt(0);
				m_mapList.Add(map);
				map.transform.SetParent(m_trfCtMap, false);
				map.transform.SetAsFirstSibling();

				// The appended map takes the data entry after the map now second to last, which
				// likewise needs that slot to be non-null.
				map.InitMap(BaseAllSceneSingleton<PlayerData>.GetInstance().m_mapDataList[m_mapList[m_mapList.Count - 2].m_index + 1]);
			}
			if (dgtAfterLoad != null) {
				dgtAfterLoad(map);
			}
		} else {
			// With no prefab, the window still shifts by one using a null slot, and dgtAfterLoad
			// is not called.
			if (isInsertTop) {
				if (m_mapList[len] != null) {
					Destroy(m_mapList[len].gameObject);	
					m_mapList.RemoveAt(len);
				} else {
					m_mapList.RemoveAt(len);
				}
				m_mapList.Insert(0, null);
			} else {
				if (m_mapList[0] != null) {
					Destroy(m_mapList[0].gameObject);
					m_mapList.RemoveAt(0);
				} else {
					m_mapList.RemoveAt(0);
				}
				m_mapList.Add(null);
			}
		}	
	}

    /// <summary>
    /// Sets the guide to step 115, the same step Start checks to hide this button, and hides the
    /// button immediately.
    /// </summary>
    public void onClickJumpGuide()
    {
        GuideManager.GetInstance().SetNextStep(115);
        GuideManager.GetInstance().UpdateGuideStep();
        GuideManager.GetInstance().updateStep();
        m_JumpGuideBt.SetActive(false);
        SDKManager.GetSDKManager().TDGAAddEvent("点击一键跳过引导(NEW)", "地点", "选关界面");
    }

	public void OnClickBtBack() {
		if (_canLoadScene) {
			_canLoadScene = false;
			BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
			// The door closes over the parent of the current scene object, and the Main scene
			// loads only after it has closed.
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", delegate() {
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("Main", false);
			});
		}
		
	}

	public void OnClickBtWeapon() {
		BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", delegate() {
			BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("WeaponSelect", false);
		});
	}

	public void OnClickBtHero() {
		// Records SelectLevel as m_rootScene before leaving for HeroInfo, which OnClickBtWeapon
		// does not do.
		BaseAllSceneSingleton<SceneMgr>.GetInstance().m_rootScene = "SelectLevel";
		BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", delegate() {
			BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("HeroInfo", false);
		});

	}

	/// <summary>
	/// Raises the click for scroll event.
	/// </summary>
	public void OnClickForScroll () {
		BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScrollByMouse = true;
	}

	/// <summary>
	/// Button 1 always offers the weapon gift, whose icon InitView attaches.
	/// </summary>
	public void OnClickBtGift1() {
		SingleGiftInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(WEAPON_GIFT_ID);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", info);
	}

	public void OnClickBtGift2() {
        // Opens whichever gift Update last chose for button 2; the tracking event fires only when
        // that gift is the new-player one.
        SingleGiftInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(_curGift2_ID);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", info);
        if (_curGift2_ID == FRESH_GIFT_ID)
        {
            //埋点：玩家在关卡界面点击新手礼包
            SDKManager.GetSDKManager().TDGAAddEvent("玩家在关卡界面点击新手礼包");
        }
    }

    public void OnClickBtTimeLimitGift()
    {
        List<DBSingleGift> list = BaseAllSceneSingleton<GiftMgr>.GetInstance().GetActiveTimeLimitedGiftDBList();
        // Opens the first active time-limited gift; nothing happens when the list is null.
        if (list != null)
        {
            SingleGiftInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(list[0].m_id);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", info);
            //埋点：玩家在关卡界面点击限时礼包（NEW）
            SDKManager.GetSDKManager().TDGAAddEvent("玩家在关卡界面点击限时礼包");
        }
    }

    public void OnClickNewGift()
    {
        // When giftClose is not "true", this sends a direct purchase for gift id "1" through
        // GiftMgr; otherwise it only opens the new-player gift box.
        if (SDKManager.GetSDKManager().giftClose.CompareTo("true") != 0)
        { 
            PayData data = new PayData();
            data._payType = PayType.Pay_Gift;
            data._payId = "1";
            BaseAllSceneSingleton<GiftMgr>.GetInstance().SendBuyMsg(data);
        }else{
            SingleGiftInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(FRESH_GIFT_ID);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", info);
            SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面点击特惠礼包");
        }
        
    }

	/// <summary>
	/// Other scripts read and write the current map index through this property; Start and
	/// RefreshData also set the backing field.
	/// </summary>
	public int m_curMapIndex {
		get {
			return _curMapIndex;
		}
		set {
			_curMapIndex = value;
		}
	}

	public int m_curPointId {
		get {
			return _curPointId;
		}
		set {
			_curPointId = value;
		}
	}

	//根据id获得mapNode
	public LevelMap GetMapFromList(int id) {
		foreach(LevelMap map in m_mapList) {
			if (map == null) {
				continue;
			}
			if (map.m_mapData.m_id == id) {
				return map;
			}
		}
		return null;
	}




	/// <summary>
	/// Mirrors InitListener, so the shared message center keeps no handlers belonging to a
	/// destroyed scene.
	/// </summary>
	void OnDestroy() {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateCoin", HandleUpdateCoinAndItem);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateItem", HandleUpdateCoinAndItem);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateTipForWeapon", HandleUpdateTipForWeapon);
    }

	public void OnClickDownMouseTrigger() {
		// Reaches MapControl through the scene singleton rather than this; InitView calls it just
		// before AutoMoveAfterWin.
		BaseSingleSceneSingleton<SelectLevel>.GetInstance().m_mapControl.m_triggerOn = true;
	}
}
