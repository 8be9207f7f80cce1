/*
 * Runs the three-star box's paid single and ten draws with the same flow as the five-star bar. It
 * rolls one- to three-star weapons from the m_probability1 shares, and the ten-draw's first pick
 * comes from the config's three-star list. Guide step 54 changes the single draw: it skips the
 * balance test, charges only when the balance covers the cost, and gives the fixed id 300015 when
 * the guide is active. InitView must run before any click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThreeStarBar : MonoBehaviour {

	public Text m_tfOnceCost;//一次需要消费的星钻
	public Text m_tfTenCost;//十次需要消费的星钻

	private SingleBoxRewardInfo _info;
	/// <summary>
	/// Real-time delay before the result panel, counted in unscaled time.
	/// </summary>
	private float _duration = 0.8f;
	private List<SingleWeaponInfo> _list;
	private float _timer = 0;
	private bool _canShow = false;
	private LuckyBoxPanel _panel;   //三星宝箱主界面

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
		//三星宝箱新手引导的过程中，钻石不足时直接获得金骆驼
		//砖石不足时，进入商店兑换
		if (GuideManager.GetInstance().GetCurStep() != 54 && BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond < _info.m_onceCost) {
			// Reached only when the step is not 54 and the balance is short. At step 54 the draw
			// goes ahead whatever the balance is.
			SingleShopInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
			FastBuyBox.Create("Prefab/shop/", info, "fastBuyBox");
			FastBuyBox.whereInto = "开宝箱砖石不足";
		} else {
			//防止快速点击
			if (LuckyBoxPanel.m_canClickBt) {
				//统计兑换和十连抽
				SDKManager.GetSDKManager().TDGAAddEvent("玩家在抽奖界面点击兑换和十连抽", "宝箱ID", "青铜宝箱", "按钮ID", "兑换");

				// Only the guide's draw comes here with too few diamonds, and it is free.
				if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond >= _info.m_onceCost) {
					// This guard keeps the balance from going below zero on the step-54 draw.
					BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= _info.m_onceCost; //减少SDK砖石 
					SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent("武器抽奖", _info.m_onceCost); //统计消耗砖石
				}

				int id;
				// The guide's draw gives its fixed weapon without a roll, so no unique weapon is recorded.
				if (GuideManager.GetInstance().IsGuideActive() && GuideManager.GetInstance().GetCurStep() == 54) {
					id = 300015; //金骆驼
				} else {
					id = GetWeaponByOnce();
				}
				SingleWeaponInfo weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(id);
				BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
				BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(id, weaponInfo.m_sLevel, weaponInfo.m_eStar, 0);
				BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();

				_list = new List<SingleWeaponInfo>() { weaponInfo };
				BaseAllSceneSingleton<PlayerData>.GetInstance().RefreshWeaponDataList();

				_canShow = true;
				// Shared flag: while it is false, exchange and ten-draw clicks on every box bar
				// are ignored.
				LuckyBoxPanel.m_canClickBt = false;
			}
		}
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
				SDKManager.GetSDKManager().TDGAAddEvent("玩家在抽奖界面点击兑换和十连抽", "宝箱ID", "青铜宝箱", "按钮ID", "十连抽");

				// The balance check above means the charge leaves m_diamond at zero or more.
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

	//通过兑换获得的武器
	private int GetWeaponByOnce() {
		// Example with shares 0.6 and 0.3: a roll up to 0.6 gives one-star and up to 0.9 two-star.
		// The last branch takes every roll above 0.9.
		double probabilityOneWeapon = _panel.m_oneStarInfo.m_probability1;
		double probabilityTwoWeapon = _panel.m_twoStarInfo.m_probability1;
		double probabilityThreeWeapon = _panel.m_threeStarInfo.m_probability1;
		int weaponId = 0;
		bool needDraw = true;
		//获得武器
		while (needDraw) {
			double randomNumber = Random.Range(0.0f, 1.0f);
			if (randomNumber >= 0 && randomNumber <= probabilityOneWeapon) {
				//获得1星武器
				int minIndex_1 = 0;
				int maxIndex_1 = _panel.m_oneIdList.Count;
				// The int Range excludes its upper bound, so the index runs from 0 to Count-1. An
				// empty list makes the indexer throw.
				int index_1 = Random.Range(minIndex_1, maxIndex_1);
				weaponId = _panel.m_oneIdList[index_1];
			} else if (randomNumber > probabilityOneWeapon && randomNumber <= (probabilityOneWeapon + probabilityTwoWeapon)) {
				//获得2星武器
				int minIndex_2 = 0;
				int maxIndex_2 = _panel.m_twoIdList.Count;
				int index_2 = Random.Range(minIndex_2, maxIndex_2);
				weaponId = _panel.m_twoIdList[index_2];
			} else {
				//获得3星武器
				int minIndex_3 = 0;
				int maxIndex_3 = _panel.m_threeIdList.Count;
				int index_3 = Random.Range(minIndex_3, maxIndex_3);
				weaponId = _panel.m_threeIdList[index_3];
			}
			//唯一武器
			if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_uniWeaponIdList.Contains(weaponId)) {
				//是否已拥有(已拥有，重新随机)
				if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_gettedUniWeaponList.LastIndexOf(weaponId.ToString()) != -1) {
					// Restarts the whole roll, star tier included, until the id is not unique or
					// is not yet in the list.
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
		//必然第一次为3星武器
		List<int> threeIdList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libProbabilityInfo.GetThreeStarWeaponIdList();
		int minIndex = 0;
		// The pick comes from the config's three-star list rather than the panel's m_threeIdList,
		// and each id in it is equally likely.
		int maxIndex = threeIdList.Count;
		// When every three-star weapon is a unique one already drawn, the first pull is an ordinary one.
		bool isGetWeapon = threeIdList.Exists(x => !BaseAllSceneSingleton<PlayerData>.GetInstance().m_uniWeaponIdList.Contains(x) || BaseAllSceneSingleton<PlayerData>.GetInstance().m_gettedUniWeaponList.LastIndexOf(x.ToString()) == -1);
		// 0 is a placeholder when a candidate exists. Exists has already shown that the loop can
		// find one, so it ends.
		int firstId = isGetWeapon ? 0 : GetWeaponByOnce();
		while (isGetWeapon) {
			int index = Random.Range(minIndex, maxIndex);
			firstId = threeIdList[index];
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
		// Nine ordinary rolls follow the guaranteed pick, giving ten ids.
		for (int i = 0; i < 9; i++) {
			int id = GetWeaponByOnce();
			idList.Add(id);
		}
		return idList;
	}
}
