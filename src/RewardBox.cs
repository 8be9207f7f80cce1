/*
 * Reward popup. Create locks scrolling and shows the "rewardBox" panel under the current scene,
 * then, in the ShowPanel callback, picks an InitView overload by RewardType. Each overload fills
 * up to four icon slots and "数量: " count labels. Mission rewards resolve their icons through
 * HandleMissionRewardInfo, while activity and redeem-code rewards use HandleActivityRewardInfo;
 * each picks a prefab folder and may rescale the slot. A null title enables a sound on confirm.
 * Confirming plays the exit animation, then destroys the panel and mask and re-enables scrolling
 * when no earlier panel exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardBox : BasePanel
{
    /// <summary>
    /// Every multi-reward loop stops at this count, and both slot arrays are created with this
    /// size.
    /// </summary>
    const int REWARD_COUNT_MAX = 4;
    const string TEXT_NUM_PRE = "数量: ";

    public Text m_title;
    public Transform[] m_icon = new Transform[REWARD_COUNT_MAX];
    public Text[] m_txNum = new Text[REWARD_COUNT_MAX];

    /// <summary>
    /// Set only by Create when no custom title is given; it decides whether OnClickBtSure
    /// broadcasts "PLAY_EFFECT".
    /// </summary>
    bool isPlayEffect;

    public override void Awake()
    {
        base.Awake();

        _needMask = true;
        _dgtBackKey = OnClickBtSure;
    }

    /// <summary>
    /// 创建奖励面板
    /// </summary>
    public static RewardBox Create(RewardType type, BaseSingleInfo info, string data = null, string title = null)
    {
        // Scrolling stays locked until OnDestroyCallBack finds no previous panel.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        Transform parent = BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform;

        // The box is configured inside this callback, so the InitView calls run only after
        // ShowPanel invokes it with the panel available.
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("rewardBox", parent, null, () =>
        {
            RewardBox box = BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<RewardBox>("rewardBox");

            switch (type)
            {
                case RewardType.MISSION_MAIN:
                    box.InitView((SingleMainMissionInfo)info);
                    break;
                case RewardType.MISSION_DAY:
                    box.InitView((SingleDayMissionInfo)info);
                    break;
                case RewardType.MISSION_DAY_ACTIVE:
                    box.InitView((SingleDayMissionRewardInfo)info);
                    break;
                case RewardType.BOSS_MODEL:
                    box.InitView((SingleWeaponInfo)info);
                    break;
                case RewardType.ACTIVITY:
                    box.InitView((SingleActivityInfo)info);
                    break;
                case RewardType.REDEEM_CODE:
                    box.InitView(data);
                    break;
            }

            // A custom title replaces the prefab text and leaves the confirm sound off; with no
            // title, the prefab title stays and the sound is enabled.
            if (title != null)
            {
                box.m_title.text = title;
            }
            else
            {
                box.isPlayEffect = true;
            }
        }, false, false, string.Empty);

        // The returned box comes from a separate lookup by the same key, not from the callback.
        return BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<RewardBox>("rewardBox");
    }

    void InitView(SingleMainMissionInfo info)
    {
        // The type, id and number lists are read by the same index, so the id and number lists
        // need at least as many entries as the shown slots; six rewards show only the first four.
        int count = info.m_rewardTypeList.Count;
        for (int i = 0; i < count && i < REWARD_COUNT_MAX; i++)
        {
            MissionRewardType rewardType = info.m_rewardTypeList[i];
            int rewardId = info.m_rewardIdList[i];
            HandleMissionRewardInfo(rewardType, rewardId, m_icon[i]);
            m_txNum[i].text = TEXT_NUM_PRE + info.m_rewardNumList[i].ToString();
        }
    }

    void InitView(SingleDayMissionInfo info)
    {
        MissionRewardType rewardType = info.m_rewardType;
        int rewardId = info.m_rewardId;
        // A daily mission has a single reward, always placed in slot 0.
        HandleMissionRewardInfo(rewardType, rewardId, m_icon[0]);
        m_txNum[0].text = TEXT_NUM_PRE + info.m_rewardNumber.ToString();
    }

    void InitView(SingleDayMissionRewardInfo info)
    {
        int count = info.m_rewardTypeList.Count;
        for (int i = 0; i < count && i < REWARD_COUNT_MAX; i++)
        {
            MissionRewardType rewardType = info.m_rewardTypeList[i];
            int rewardId = info.m_rewardIdList[i];
            HandleMissionRewardInfo(rewardType, rewardId, m_icon[i]);
            m_txNum[i].text = TEXT_NUM_PRE + info.m_rewardNumberList[i].ToString();
        }
    }

    void InitView(SingleWeaponInfo info)
    {
        // The count is fixed at 1, so the loop runs once: the label reads "数量: 1", slot 0 is
        // scaled to 0.2 and the weapon prefab is added by m_resId.
        int count = 1;
        for (int i = 0; i < count && i < REWARD_COUNT_MAX; i++)
        {
            m_txNum[i].text = TEXT_NUM_PRE + count;
            m_icon[0].localScale = Vector3.one * 0.2f;
            GameTool.AddPrefab(info.m_resId, "Prefab/weapon/", m_icon[0], null);
        }
    }

    void InitView(SingleActivityInfo info)
    {
        int count = info.m_rewardType.Count;
        // As in the mission views, slots stop at REWARD_COUNT_MAX even when the list is longer.
        for (int i = 0; i < count && i < REWARD_COUNT_MAX; i++)
        {
            ActivityRewardType rewardType = info.m_rewardType[i];
            int rewardId = 0;
            // An empty id list gives id 0 for every slot; otherwise it must be at least as long as
            // the shown slots.
            if (info.m_rewardId.Count > 0)
            {
                rewardId = info.m_rewardId[i];
            }
            HandleActivityRewardInfo(rewardType, rewardId, m_icon[i]);
            m_txNum[i].text = TEXT_NUM_PRE + info.m_rewardNumber[i].ToString();
        }
    }

    /// <summary>
    /// 兑换码奖励  格式: 类型|类型:ID|ID:数量|数量
    /// </summary>
    void InitView(string data)
    {
        // Traced: "1|4:0|0:100|20" splits into three parts and parses to [[1,4],[0,0],[100,20]],
        // and slot i takes its type, id and count from index i of those lists. At least three
        // parts are needed, and any non-integer value makes int.Parse throw FormatException.
        string[] parts = data.Split(':');
        int length = parts.Length;
        List<int>[] lists = new List<int>[length];
        for (int i = 0; i < length; i++)
        {
            lists[i] = new List<int>();
            string[] values = parts[i].Split('|');
            foreach (string value in values)
            {
                lists[i].Add(int.Parse(value));
            }
        }

        // All parsed entries are broadcast as "redeemCodeReward" before display, including any
        // beyond the four slots.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("redeemCodeReward", new RedeemCodeData(lists[0], lists[1], lists[2]));

        // The slot count comes from the type list; the id and count lists must be at least as long
        // for the shown slots.
        length = lists[0].Count;
        for (int i = 0; i < length && i < REWARD_COUNT_MAX; i++)
        {
            ActivityRewardType rewardType = (ActivityRewardType)lists[0][i];
            int rewardId = lists[1][i];
            HandleActivityRewardInfo(rewardType, rewardId, m_icon[i]);
            m_txNum[i].text = TEXT_NUM_PRE + lists[2][i].ToString();
        }
    }

    /// <summary>
    /// The reward type decides which config library gives the icon resource id and which prefab
    /// folder it loads from; gold and diamond use fixed common icons and ignore the id. An
    /// unmatched type leaves resId and path null. Scale changes multiply the slot's current scale,
    /// so they compound if a slot is filled twice.
    /// </summary>
    void HandleMissionRewardInfo(MissionRewardType type, int id, Transform icon)
    {
        BaseSingleInfo info = null;
        string resId = null;
        string path = null;

        switch (type)
        {
            case MissionRewardType.MATERIAL:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(id);
                resId = ((SingleItemInfo)info).m_icon.ToString();
                path = "Prefab/material/";
                break;
            case MissionRewardType.WEAPON:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(id);
                resId = ((SingleWeaponInfo)info).m_resId.ToString();
                path = "Prefab/weapon/";
                // Weapon prefabs are shrunk by 4.8 in the mission view but by 5 in the activity
                // view.
                icon.localScale /= 4.8f;
                break;
            case MissionRewardType.HERO:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(id);
                resId = ((SingleHeroInfo)info).m_headId.ToString();
                path = "Prefab/head/";
                break;
            case MissionRewardType.GOLD:
                resId = "public_icon_coin";
                path = "Prefab/com/";
                icon.localScale *= 2f;
                break;
            case MissionRewardType.DIAMOND:
                resId = "public_icon_diamond";
                path = "Prefab/com/";
                icon.localScale *= 2f;
                break;
            case MissionRewardType.TOOL:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolInfo.GetInfoByID(id);
                resId = ((SingleToolInfo)info).m_icon.ToString();
                path = "Prefab/skill/";
                break;
        }

        GameTool.AddPrefab(resId, path, icon, null);
    }

    void HandleActivityRewardInfo(ActivityRewardType type, int id, Transform icon)
    {
        BaseSingleInfo info = null;
        string resId = null;
        string path = null;

        switch (type)
        {
            case ActivityRewardType.MATERIAL:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(id);
                resId = ((SingleItemInfo)info).m_icon.ToString();
                path = "Prefab/material/";
                break;
            case ActivityRewardType.WEAPON:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(id);
                resId = ((SingleWeaponInfo)info).m_resId.ToString();
                path = "Prefab/weapon/";
                // Activity weapons shrink by 5, against 4.8 for mission weapons.
                icon.localScale /= 5f;
                break;
            case ActivityRewardType.HERO:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(id);
                resId = ((SingleHeroInfo)info).m_headId.ToString();
                path = "Prefab/head/";
                break;
            case ActivityRewardType.GOLD:
                resId = "public_icon_coin";
                path = "Prefab/com/";
                icon.localScale *= 2f;
                break;
            case ActivityRewardType.DIAMOND:
                resId = "public_icon_diamond";
                path = "Prefab/com/";
                icon.localScale *= 2f;
                break;
            case ActivityRewardType.TOOL:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolInfo.GetInfoByID(id);
                resId = ((SingleToolInfo)info).m_icon.ToString();
                path = "Prefab/skill/";
                break;
            // Unlisted types pass a null resId and null path to AddPrefab.
            default:
                break;
        }

        GameTool.AddPrefab(resId, path, icon, null);
    }

    public void OnClickBtSure()
    {
        // The sound plays only for boxes created without a custom title.
        if (isPlayEffect)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.get_Tool, true));
        }
        PlayOutAct(OnDestroyCallBack);
    }

    void OnDestroyCallBack()
    {
        // Scrolling is re-enabled only when PanelMgr reports no previous panel.
        if (!BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        }
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("rewardBox");
        Destroy(m_goMask);
    }
}
