/*
 * Shows a hero's details in a masked popup. ShowUI casts the passed data to HeroInfoData, and
 * InitView fills the name, level, stars, talent, two skill rows, head icon and element text from
 * it. A click on the screen mask reaches HandleClickMaskEvent through the message center listener
 * registered in Awake. That handler restores scrolling when the data allows it, then destroys the
 * panel and its mask, and OnDestroy removes the listener.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 角色信息面板
/// </summary>
public class HeroInfoPanel : BasePanel
{
    public StarPos m_starPos;
    public Transform m_ctHead;
    // 角色名称
    public Text m_tfName;
    public Text m_tfLevel;
    public Text m_tfDes;
    // 天赋名称
    public Text m_tfTalentName;
    // 元素
    public Text m_tfElementName;
    public Text m_tfElementDes;
    // 技能
    public Text m_tfSkillName1;
    public Text m_tfSkillName2;
    public Text m_tfSkillDes1;
    public Text m_tfSkillDes2;

    public GameObject m_goSkill1;
    public GameObject m_goSkill2;

    HeroInfoData _heroData;
    

    public override void Awake()
    {
        base.Awake();
        // Paired with the Remove in OnDestroy so the handler does not outlive the panel.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register(MsgID.screenMaskClick, HandleClickMaskEvent);
        _needMask = true;
    }

    void HandleClickMaskEvent(object obj)
    {
        // Only data flagged m_canSetScroll re-enables the player's scrolling; otherwise the flag
        // is left as it is.
        if (_heroData.m_canSetScroll)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        }

        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel(UIMgr.UIName_heroInfoPanel);
        GameObject.Destroy(m_goMask);
    }

    public override void ShowUI()
    {
        // Stored as the after-mask-load callback before base.ShowUI is called; it tints the mask
        // black at 70 percent opacity.
        _dgtAfterLoadMask = delegate ()
        {
            Image image = m_goMask.GetComponent<Image>();
            image.color = new Color(0f, 0f, 0f, 0.7f);
        };
        base.ShowUI();

        // The as cast yields null for any other data type, and InitView would then fail on its
        // first member access.
        _heroData = _data as HeroInfoData;

        InitView();
    }


    void InitView()
    {
        SingleHeroInfo info = _heroData.m_heroInfo;
        m_tfName.text = info.m_name;
        m_tfLevel.text = "Max Lv." + info.m_elevel;
        m_tfDes.text = info.m_des;

        // 星星设置
        m_starPos.SetNoStar(info.m_estar, 16, true, true);
        m_starPos.SetStar(info.m_estar);

        //天赋
        m_tfTalentName.text = _heroData.m_talentDes;

        //技能
        m_tfSkillName1.text = InsertSpace(_heroData.m_unlock_1) + " : ";
        m_tfSkillDes1.text = _heroData.m_skill1Des;
        // An empty description hides the whole first skill row, although its name label has
        // already been written.
        if (_heroData.m_skill1Des == string.Empty)
        {
            m_goSkill1.SetActive(false);
        }

        m_tfSkillName2.text = InsertSpace(_heroData.m_unlock_2) + " : ";
        m_tfSkillDes2.text = _heroData.m_skill2Des;
        if (_heroData.m_skill2Des == string.Empty)
        {
            m_goSkill2.SetActive(false);
        }

        //头像
        string icon = info.m_headId;
        LoadRequest lr = new LoadRequest(icon, "Prefab/head/" + icon);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(lr, m_ctHead);

        string des = string.Empty;
        // Only the four listed elements get a character; any other value leaves des empty, so both
        // element labels show just their fixed text.
        switch (info.m_element)
        {
            case Attr.FIRE:
                des = "火";
                break;
            case Attr.RAY:
                des = "雷";
                break;
            case Attr.WATER:
                des = "水";
                break;
            case Attr.WIND:
                des = "风";
                break;
        }
        m_tfElementName.text = des + "   元   素 : ";
        m_tfElementDes.text = "抵御所有" + des + "元素障碍物的伤害";
    }

    /// <summary>
    /// Spreads a skill name for display: three characters get three spaces between each, e.g. "ABC"
    /// becomes "A   B   C", and four characters get one space; any other length, including empty,
    /// returns an empty string.
    /// </summary>
    string InsertSpace(string str)
    {
        string result = string.Empty;
        char[] chs = str.ToCharArray();
        int count = chs.Length;
        if (count == 3)
        {
            for (int i = 0; i < count; ++i)
            {
                char ch = chs[i];
                result += ch;
                if (i < count - 1)
                {
                    result += "   ";
                }
            }
        }
        else if(count == 4)
        {
            for (int i = 0; i < count; ++i)
            {
                char ch = chs[i];
                result += ch;
                if (i < count - 1)
                {
                    result += " ";
                }
            }
        }
        return result;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        LevelHeroPanel._openedOtherMask = false;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove(MsgID.screenMaskClick, HandleClickMaskEvent);
    }
}
