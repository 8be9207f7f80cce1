/*
 * Runs the lucky box: limited free draws on countdowns, plus paid single and ten draws. Free
 * access depends on two TimeMgr flags and on PlayerData.m_curFreeTimes, mirrored in _curFreeTimes.
 * One flag covers the wait between free draws, the other the wait until the free count resets. Two
 * MSGCenter messages, registered in Awake and removed in OnDestroy, bring back the free state.
 * Paid draws use the same check, charge, roll, save and delayed-show path as the other box bars,
 * gated by LuckyBoxPanel.m_canClickBt. InitView must run before any click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LuckyBar : MonoBehaviour {

	public GameObject m_ctForExchange;
	public GameObject m_ctForFree;
	public MyButton m_btExchange;
	public MyButton m_btFree;
	public GameObject m_goTip;
	public Text m_tfResetTime;  //刷新免费次数的时间
	public Text m_tfFreeTime;	//可以领取免费武器的倒计时
	public Text m_tfResidueNum; //剩余免费可领取武器的次数
	public Text m_tfOnceCost;//一次需要消费的星钻
	public Text m_tfTenCost;//十次需要消费的星钻

	private SingleBoxRewardInfo _info;
	private float _duration = 0.8f;
	private List<SingleWeaponInfo> _list;
	private float _timer = 0;
	private bool _canShow = false;
	/// <summary>
	/// Local copy of PlayerData.m_curFreeTimes. InitView loads it, and the free click and the reset
	/// handler keep it in step.
	/// </summary>
	private int _curFreeTimes = 0;
	private int _residue = 0;
	private LuckyBoxPanel _panel;	//幸运宝箱主界面

	/// <summary>
	/// 添加注册
	/// </summary>
	private void Awake() {
		// Each registration has a matching Remove in OnDestroy that uses the same message name and
		// handler.
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateLuckyBoxPanelForFree", HandleUpdateForFreeEvent);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateLuckyBoxPanelForResetFree", HandleUpdateForResetEvent);
	}

	void Update() {
		//倒计时领取免费武器
		if (BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starFreeTimer) {
			m_tfFreeTime.text = "领取时间 " + BaseAllSceneSingleton<TimeMgr>.GetInstance().GetCountDownForNextFree();
		}

		//刷新免费次数倒计时
		if (BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetFreeTimer) {
			m_tfResetTime.text = "免费时间 " + BaseAllSceneSingleton<TimeMgr>.GetInstance().GetCountDownForNextResetFree();
		}

		if(_canShow) {
			// Unlike the other bars, this uses scaled time, so the 0.8-second delay stretches or
			// halts with Time.timeScale.
			_timer += Time.deltaTime;
			if(_timer >= _duration) {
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

		// The free countdown text is cleared when the reset wait runs or the free wait does not.
		// The free button and its tip are enabled only when neither wait runs.
		if(BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetFreeTimer || !BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starFreeTimer) {
			m_tfFreeTime.text = string.Empty;
		}
		if(!BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starFreeTimer && !BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetFreeTimer) {
			m_btFree.EnableTouch(true);
			BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForLucky = true;
			BaseAllSceneSingleton<TipMgr>.GetInstance().SetTipVisible(m_goTip, ButtonType.bt_lucky);
		} else {
			m_btFree.EnableTouch(false);
			BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForLucky = false;
			BaseAllSceneSingleton<TipMgr>.GetInstance().SetTipVisible(m_goTip, ButtonType.bt_lucky);
		}

		//剩余免费次数
		_curFreeTimes = BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFreeTimes;
		// Example: with m_freeTimes 3 and 1 used, residue is 2 and the text reads 剩余免费次数：2/3, with
		// the free controls shown. At 3 used, the exchange controls replace them.
		if (_curFreeTimes < info.m_freeTimes) {
			m_ctForExchange.gameObject.SetActive(false);
			m_btExchange.gameObject.SetActive(false);
			m_ctForFree.gameObject.SetActive(true);
			m_btFree.gameObject.SetActive(true);
			_residue = info.m_freeTimes - _curFreeTimes;
			m_tfResidueNum.text = "剩余免费次数：" + _residue.ToString() + "/" + info.m_freeTimes;
		} else {
			m_ctForFree.gameObject.SetActive(false);
			m_btFree.gameObject.SetActive(false);
			m_ctForExchange.gameObject.SetActive(true);
			m_btExchange.gameObject.SetActive(true);
		}
		m_tfOnceCost.text = _info.m_onceCost.ToString();
		m_tfTenCost.text = _info.m_tenCost.ToString();
	}

	//*************点击免费按钮*************
	public void OnClickBtFree() {
		// Needs the free wait to be over and fewer than 3 free draws used. The limit here is the
		// literal 3, and neither diamonds nor m_canClickBt take part.
		if (!BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starFreeTimer && _curFreeTimes < 3) {
			BaseAllSceneSingleton<PlayerData>.GetInstance().m_hasGetFreeWeapon = true;
			BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForLucky = false;
			BaseAllSceneSingleton<TipMgr>.GetInstance().SetTipVisible(m_goTip, ButtonType.bt_lucky);

			// Both counters rise before any check reads them, so the test below already sees the
			// new count.
			BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFreeTimes++;
			_curFreeTimes++;
			_residue = _info.m_freeTimes - _curFreeTimes;
			m_tfResidueNum.text = "剩余免费次数：" + _residue.ToString() + "/" + _info.m_freeTimes;
			m_btFree.EnableTouch(false);

			//点击领取免费武器当前次数到达3次时，开启刷新免费次数的倒计时。
			if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFreeTimes >= 3) {
				// Example: the third free draw brings the count to 3, which starts the reset wait
				// and swaps in the exchange controls. The first and second free draws start the
				// wait for the next free draw instead.
				BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetFreeTimer = true;
				m_tfFreeTime.text = string.Empty;

				m_ctForFree.gameObject.SetActive(false);
				m_btFree.gameObject.SetActive(false);
				m_ctForExchange.gameObject.SetActive(true);
				m_btExchange.gameObject.SetActive(true);
			} else {
				BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starFreeTimer = true;
			}

			// true limits the roll to one- to three-star weapons.
			int id = GetWeaponByOnce(true);
			SingleWeaponInfo weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(id);
			BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
			BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(id, weaponInfo.m_sLevel, weaponInfo.m_eStar, 0);
			BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();

			BaseAllSceneSingleton<PlayerData>.GetInstance().RefreshWeaponDataList();

			_list = new List<SingleWeaponInfo>() { weaponInfo };
			// The free result is shown at once instead of through the delayed _canShow path.
			// updateTip is then sent for the lucky button.
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("weaponGetPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, _list);
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateTip", ButtonType.bt_lucky);
		}
	}

	//*************点击兑换按钮*************
	public void OnClickBtExchange() {
		//砖石不足时，进入商店兑换
		if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond < _info.m_onceCost) {
			SingleShopInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
			FastBuyBox.Create("Prefab/shop/", info, "fastBuyBox");
			FastBuyBox.whereInto = "开宝箱砖石不足";
		} else {
			//防止快速点击
			if (LuckyBoxPanel.m_canClickBt) {
				//统计兑换和十连抽
				SDKManager.GetSDKManager().TDGAAddEvent("玩家在抽奖界面点击兑换和十连抽", "宝箱ID", "幸运宝箱", "按钮ID", "兑换");

				BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= _info.m_onceCost; //减少SDK砖石 
				SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent("武器抽奖", _info.m_onceCost); //统计消耗砖石

				// false allows all five tiers. Otherwise this path matches the other bars' single
				// draw: balance check, charge, roll, save, delayed show.
				int id = GetWeaponByOnce(false);
				SingleWeaponInfo weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(id);
				BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
				BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(id, weaponInfo.m_sLevel, weaponInfo.m_eStar, 0);
				BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();

				_list = new List<SingleWeaponInfo>() { weaponInfo };
				BaseAllSceneSingleton<PlayerData>.GetInstance().RefreshWeaponDataList();

				_canShow = true;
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
				SDKManager.GetSDKManager().TDGAAddEvent("玩家在抽奖界面点击兑换和十连抽", "宝箱ID", "幸运宝箱", "按钮ID", "十连抽");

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

	//通过兑换或者点击领取免费获得的武器
	private int GetWeaponByOnce(bool isByClickFree = false) {
		// Shares from the m_probability2 fields are laid end to end on 0–1. With 0.4, 0.3, 0.2 and
		// 0.08, rolls up to 0.4 give one-star, up to 0.7 two-star, up to 0.9 three-star and up to
		// 0.98 four-star. Any higher roll gives five-star.
		double probabilityOneWeapon = _panel.m_oneStarInfo.m_probability2;
		double probabilityTwoWeapon = _panel.m_twoStarInfo.m_probability2;
		double probabilityThreeWeapon = _panel.m_threeStarInfo.m_probability2;
		double probabilityFourWeapon = _panel.m_fourStarInfo.m_probability2;
		double probability = _panel.m_fiveStarInfo.m_probability2;
		int weaponId = 0;
		bool needDraw = true;
		//获得武器
		while (needDraw) {
			double randomNumber = Random.Range(0.0f, 1.0f);
			// For free draws, a roll above the three-star bound is rolled again. With the shares
			// above, only rolls up to 0.9 count, so one-star comes up with chance 0.4/0.9, about
			// 44%.
			if (isByClickFree && randomNumber > (probabilityOneWeapon + probabilityTwoWeapon + probabilityThreeWeapon)) {
				continue;
			} else {
				if (randomNumber >= 0 && randomNumber <= probabilityOneWeapon) {
					//获得1星武器
					int minIndex_1 = 0;
					int maxIndex_1 = _panel.m_oneIdList.Count;
					int index_1 = Random.Range(minIndex_1, maxIndex_1);
					weaponId = _panel.m_oneIdList[index_1];
				} else if (randomNumber > probabilityOneWeapon && randomNumber <= (probabilityOneWeapon + probabilityTwoWeapon)) {
					//获得2星武器
					int minIndex_2 = 0;
					int maxIndex_2 = _panel.m_twoIdList.Count;
					int index_2 = Random.Range(minIndex_2, maxIndex_2);
					weaponId = _panel.m_twoIdList[index_2];
				} else if (randomNumber > (probabilityOneWeapon + probabilityTwoWeapon) && randomNumber <= (probabilityOneWeapon + probabilityTwoWeapon + probabilityThreeWeapon)) {
					//获得3星武器
					int minIndex_3 = 0;
					int maxIndex_3 = _panel.m_threeIdList.Count;
					int index_3 = Random.Range(minIndex_3, maxIndex_3);
					weaponId = _panel.m_threeIdList[index_3];
				} else if (randomNumber > (probabilityOneWeapon + probabilityTwoWeapon + probabilityThreeWeapon) && randomNumber <= (probabilityOneWeapon + probabilityTwoWeapon + probabilityThreeWeapon + probabilityFourWeapon)) {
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
						// An id already in the list restarts the whole roll, star tier included.
						continue;
					}
					//更新PlayerPrefs
					BaseAllSceneSingleton<PlayerData>.GetInstance().m_gettedUniWeaponList = weaponId.ToString();
				}

				needDraw = false;
			}
		}
		return weaponId;
	}

	//通过十连抽获得武器
	private List<int> GetWeaponByTen() {
		List<int> idList = new List<int>();
		// Ten rolls with all five tiers, and unlike the other boxes no guaranteed tier.
		for (int i = 0; i < 10; i++) {
			int id = GetWeaponByOnce();
			idList.Add(id);
		}
		return idList;
	}

	//刷新免费界面事件
	private void HandleUpdateForFreeEvent(object obj) {
		// Re-enables the free button and tip and recomputes residue from _curFreeTimes without
		// changing it.
		m_tfFreeTime.text = string.Empty;
		_residue = _info.m_freeTimes - _curFreeTimes;
		m_tfResidueNum.text = "剩余免费次数：" + _residue.ToString() + "/" + _info.m_freeTimes;
		//显示tips
		BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForLucky = true;
		BaseAllSceneSingleton<TipMgr>.GetInstance().SetTipVisible(m_goTip, ButtonType.bt_lucky);
		m_btFree.EnableTouch(true);
	}

	//刷新界面事件
	private void HandleUpdateForResetEvent(object obj) {
		// Zeroes both counters and swaps from the exchange controls back to the free ones. With
		// m_freeTimes 3, the text becomes 剩余免费次数：3/3.
		BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFreeTimes = 0;//重置当前免费领取次数为0
		_curFreeTimes = 0;
		_residue = _info.m_freeTimes - _curFreeTimes;
		m_tfResidueNum.text = "剩余免费次数：" + _residue + "/" + _info.m_freeTimes;
		m_btExchange.gameObject.SetActive(false);
		m_ctForExchange.gameObject.SetActive(false);
		m_btFree.gameObject.SetActive(true);
		m_btFree.EnableTouch(true);
		m_ctForFree.gameObject.SetActive(true);
		m_tfFreeTime.text = string.Empty;

		//显示tips
		BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForLucky = true;
		BaseAllSceneSingleton<TipMgr>.GetInstance().SetTipVisible(m_goTip, ButtonType.bt_lucky);
	}

	private void OnDestroy() {
		// Removes exactly the pairs registered in Awake.
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateLuckyBoxPanelForFree", HandleUpdateForFreeEvent);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateLuckyBoxPanelForResetFree", HandleUpdateForResetEvent);
	}
}
