/*
 * Hooks the back key to the back button's action, which destroys luckyPanel through UIMgr.
 */
using UnityEngine;
using UnityEngine.UI;

//幸运宝箱主界面
public class LuckyPanel : BasePanel {

	public override void Awake() {
		base.Awake();
		_dgtBackKey = delegate () {
			OnClickBtBack();
		};
	}

	public void OnClickBtBack() {
		BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("luckyPanel");
	}
}
