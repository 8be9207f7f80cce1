using System;
using UnityEngine.UI;

/// <summary>
/// The activities ("activityPanel"): a button for each activity of the activity table
/// ("activity_N", N its id) with its progress; a tap on a reached one grants its rewards once and
/// shows them in the reward box. Its button and the back key close it.
/// </summary>
public class ActivityPanel : BasePanel
{
    private const string CLAIMED_MARK = " 已领取";

    public Button m_itemTemplate;

    public override void Awake()
    {
        base.Awake();
        _dgtBackKey = OnClickBtClose;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        m_itemTemplate.gameObject.SetActive(false);
        foreach (SingleActivityInfo info in ConfigMgr.GetInstance().m_configParse.libActivityInfo.m_infoList)
        {
            Button item = Instantiate(m_itemTemplate, m_itemTemplate.transform.parent);
            item.gameObject.name = "activity_" + info.m_id;
            item.gameObject.SetActive(true);
            SingleActivityInfo activity = info;
            item.onClick.AddListener(() => Claim(activity));
        }
        RefreshView();
    }

    private void Claim(SingleActivityInfo info)
    {
        if (!DataMgr.GetInstance().m_dbActivityLib.IsRewardWaiting(info))
        {
            return;
        }
        DataMgr.GetInstance().m_dbSignLib.GetInfoById(SignTable.ACTIVITY, info.m_id).m_isSigned = true;
        for (int i = 0; i < info.m_rewardType.Count; i++)
        {
            RewardType type = (RewardType)Enum.Parse(typeof(RewardType), info.m_rewardType[i].ToString());
            GiftMgr.GetInstance().AddReward(type, info.m_rewardId.Count > 0 ? info.m_rewardId[i] : 0, info.m_rewardNumber[i]);
        }
        RefreshView();
        MSGCenter.GetInstance().RunListener("updateTip", ButtonType.bt_activity);
        RewardBox.Create(RewardType.ACTIVITY, info);
    }

    private void RefreshView()
    {
        foreach (SingleActivityInfo info in ConfigMgr.GetInstance().m_configParse.libActivityInfo.m_infoList)
        {
            Text text = m_itemTemplate.transform.parent.Find("activity_" + info.m_id).GetComponent<Text>();
            int value = Math.Min(DataMgr.GetInstance().m_dbActivityLib.GetValue(info.m_id), info.m_target);
            bool isClaimed = DataMgr.GetInstance().m_dbSignLib.GetInfoById(SignTable.ACTIVITY, info.m_id).m_isSigned;
            text.text = info.m_name + " " + value + "/" + info.m_target + (isClaimed ? CLAIMED_MARK : string.Empty);
        }
    }

    public void OnClickBtClose()
    {
        // The reward box stopped the home screen's scrolling.
        if (!PanelMgr.GetInstance().m_havePrePanel)
        {
            PlayerData.GetInstance().m_canScroll = true;
        }
        UIMgr.GetInstance().DestroyPanel("activityPanel");
    }
}
