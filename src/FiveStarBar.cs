/*
 * Runs the five-star box's two paid draws, a single draw and a ten-draw. Each click first checks
 * the diamond balance and offers the quick-buy box if it is too low. Otherwise it needs the static
 * LuckyBoxPanel.m_canClickBt to be true, then charges, rolls weapon ids against star shares read
 * from the shared panel, saves each id to the weapon database and refreshes the player's weapon
 * list. InitView must run before any click. The drawn weapons wait in _list until Update shows
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FiveStarBar : MonoBehaviour {

	public Text m_tfOnceCost;//一次需要消费的星钻
	public Text m_tfTenCost;//十次需要消费的星钻

	private SingleBoxRewardInfo _info;
	/// <summary>
	/// Seconds between a finished draw and the result panel. Update counts it in unscaled time, so
	/// the panel still appears when Time.timeScale is 0.
	/// </summary>
	private float _duration = 0.8f;
	/// <summary>
	/// Weapons from the latest draw, passed to weaponGetPanel. Each draw builds a new list instead
	/// of adding to the old one.
	/// </summary>
	private List<SingleWeaponInfo> _list;
	private float _timer = 0;
	/// <summary>
	/// Set by a finished draw. Update clears it and resets _timer when it fires, so each draw shows
	/// its panel once.
	/// </summary>
	private bool _canShow = false;
	private LuckyBoxPanel _panel;   //五星宝箱主界面

	void Update() {
		if (_canShow) {
			_timer += Time.unscaledDeltaTime;
			if (_timer >= _duration) {
				_canShow = false;
				_timer = 0;
				BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("weaponGetPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, _list);
			}
		}
	}

	//**************初始化数据**************
	public void InitView(SingleBoxRewardInfo info, LuckyBoxPanel panel) {
		_info = info;
		_panel = panel;
		m_tfOnceCost.text = _info.m_onceCost.ToString();
		m_tfTenCost.text = _info.m_tenCost.ToString();
	}

	//*************点击兑换按钮*************
	public void OnClickBtExchange() {
		//砖石不足时，进入商店兑换
		if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond < _info.m_onceCost) {
			// The balance cannot cover one draw, so the getBestDiamond shop entry is offered
			// instead and no charge or roll happens.
			SingleShopInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
			FastBuyBox.Create("Prefab/shop/",info,"fastBuyBox");
			FastBuyBox.whereInto = "开宝箱砖石不足";
		} else {
			//防止快速点击
			if (LuckyBoxPanel.m_canClickBt) {
				//统计兑换和十连抽
				SDKManager.GetSDKManager().TDGAAddEvent("玩家在抽奖界面点击兑换和十连抽", "宝箱ID", "至尊宝箱", "按钮ID", "兑换");

				// The balance check above means the charge leaves m_diamond at zero or more. The
				// charge is made and reported before rolling.
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= _info.m_onceCost; //减少SDK砖石 
				SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent("武器抽奖", _info.m_onceCost); //统计消耗砖石

				// The roll may already write to m_gettedUniWeaponList before the database write
				// below.
				int id = GetWeaponByOnce();
				SingleWeaponInfo weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(id);
				// The database is opened only around the write. The ten-draw opens it once for all
				// ten writes.
				BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
				BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(id, weaponInfo.m_sLevel, weaponInfo.m_eStar, 0);
				BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();

				BaseAllSceneSingleton<PlayerData>.GetInstance().RefreshWeaponDataList();

				_list = new List<SingleWeaponInfo>() { weaponInfo };
				_canShow = true;
				// Shared static flag: while it is false, exchange and ten-draw clicks on every box
				// bar are ignored.
				LuckyBoxPanel.m_canClickBt = false;
			}
		}
	}

	//单个
	IEnumerator UpdateDBForSingle(SingleWeaponInfo weaponInfo, int weaponId) {
		BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
		BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(weaponId, weaponInfo.m_sLevel, weaponInfo.m_eStar, 0);
		BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();

		BaseAllSceneSingleton<PlayerData>.GetInstance().RefreshWeaponDataList();

		yield return null;
	}

	//***********点击十连抽按钮************
	public void OnClickBtTen() {
		//防止快速点击
		if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond < _info.m_tenCost) {
			SingleShopInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
			FastBuyBox.Create("Prefab/shop/", info, "fastBuyBox");
			FastBuyBox.whereInto = "开宝箱砖石不足";
		} else {
			if (LuckyBoxPanel.m_canClickBt) {
				//统计兑换和十连抽
				SDKManager.GetSDKManager().TDGAAddEvent("玩家在抽奖界面点击兑换和十连抽", "宝箱ID", "至尊宝箱", "按钮ID", "十连抽");

				BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= _info.m_tenCost; //减少SDK砖石
				SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent("武器抽奖", _info.m_tenCost); //统计消耗砖石

				List<int> idList = GetWeaponByTen();
				_list = new List<SingleWeaponInfo>();
				BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
				foreach (int id in idList) {
					SingleWeaponInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(id);
					_list.Add(info);
					BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(id, info.m_sLevel, info.m_eStar, 0);
				}
				BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();

				BaseAllSceneSingleton<PlayerData>.GetInstance().RefreshWeaponDataList();

				_canShow = true;
				LuckyBoxPanel.m_canClickBt = false;
			}
		}
	}

	//十连抽
	IEnumerator UpdateDBForTen(List<int> idList) {
		// Adds to the existing _list, so _list must be created before this coroutine starts. It
		// waits three seconds after the writes.
		BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();

		foreach (int id in idList) {
			SingleWeaponInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(id);
			_list.Add(info);
			BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(id, info.m_sLevel, info.m_eStar, 0);
		}
		BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();

		BaseAllSceneSingleton<PlayerData>.GetInstance().RefreshWeaponDataList();
		yield return new WaitForSeconds(3);
	}

	//通过兑换获得的武器
	private int GetWeaponByOnce() {
		// Shares come from the m_probability3 fields and are laid end to end on 0–1. With 0.7 and
		// 0.25, a roll of 0.5 gives three-star, 0.8 gives four-star and 0.97 gives five-star. The
		// last branch takes every roll above 0.95.
		double probabilityThreeWeapon = _panel.m_threeStarInfo.m_probability3;
		double probabilityFourWeapon = _panel.m_fourStarInfo.m_probability3;
		double probability = _panel.m_fiveStarInfo.m_probability3;
		int weaponId = 0;
		bool needDraw = true;
		//获得武器
		while (needDraw) {
			// Unity's float Random.Range includes both ends, so a roll of exactly 0 falls in the
			// first branch.
			double randomNumber = Random.Range(0.0f, 1.0f);
			if (randomNumber >= 0 && randomNumber <= probabilityThreeWeapon) {
				//获得3星武器
				int minIndex_3 = 0;
				int maxIndex_3 = _panel.m_threeIdList.Count;
				// The int overload excludes its upper bound, so the index runs from 0 to Count-1.
				// An empty list makes the indexer throw.
				int index_3 = Random.Range(minIndex_3, maxIndex_3);
				weaponId = _panel.m_threeIdList[index_3];
			} else if (randomNumber > probabilityThreeWeapon && randomNumber <= (probabilityThreeWeapon + probabilityFourWeapon)) {
				//获得4星武器
				int minIndex_4 = 0;
				int maxIndex_4 = _panel.m_fourIdList.Count;
				int index_4 = Random.Range(minIndex_4, maxIndex_4);
				weaponId = _panel.m_fourIdList[index_4];
			} else {
				//获得5星武器
				int minIndex_5 = 0;
				int maxIndex_5 = _panel.m_fiveIdList.Count;
				int index_5 = Random.Range(minIndex_5, maxIndex_5);
				weaponId = _panel.m_fiveIdList[index_5];
			}
			//唯一武器
			if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_uniWeaponIdList.Contains(weaponId)) {
				//是否已拥有(已拥有，重新随机)
				if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_gettedUniWeaponList.LastIndexOf(weaponId.ToString()) != -1) {
					// Restarts the whole roll, star tier included, so the loop ends only on a
					// weapon that is not unique or is not yet in the list.
					continue;
				}
				//更新PlayerPrefs
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_gettedUniWeaponList = weaponId.ToString();
			}

			needDraw = false;
		}
		return weaponId;
	}

	//通过十连抽获得武器
	private List<int> GetWeaponByTen() {
		List<int> idList = new List<int>();
		//必然第一次为5星武器
		List<int> fiveIdList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libProbabilityInfo.GetFiveStarWeaponIdList();
		int minIndex = 0;
		// The guaranteed pick comes from the config's five-star list rather than the panel's
		// m_fiveIdList, and each id in it is equally likely.
		int maxIndex = fiveIdList.Count;
		// When every five-star weapon is a unique one already drawn, the first pull is an ordinary one.
		bool isGetWeapon = fiveIdList.Exists(x => !BaseAllSceneSingleton<PlayerData>.GetInstance().m_uniWeaponIdList.Contains(x) || BaseAllSceneSingleton<PlayerData>.GetInstance().m_gettedUniWeaponList.LastIndexOf(x.ToString()) == -1);
		// When a candidate exists, 0 is a placeholder that the loop overwrites. Exists has already
		// shown that the loop can find an id, so it ends.
		int firstId = isGetWeapon ? 0 : GetWeaponByOnce();
		while (isGetWeapon) {
			int index = Random.Range(minIndex, maxIndex);
			firstId = fiveIdList[index];
			//唯一武器
			if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_uniWeaponIdList.Contains(firstId)) {
				//是否已拥有(已拥有，重新随机)
				if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_gettedUniWeaponList.LastIndexOf(firstId.ToString()) != -1) {
					continue;
				}

				//更新PlayerPrefs
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_gettedUniWeaponList = firstId.ToString();
			}
			isGetWeapon = false;
		}
		idList.Add(firstId);
		// Nine ordinary rolls follow the guaranteed pick, giving ten ids in all.
		for (int i = 0; i < 9; i++) {
			int id = GetWeaponByOnce();
			idList.Add(id);
		}
		return idList;
	}
}
