/*
 * Drives one hero card in a hero list. SetData stores the hero's config and calls ResetView, which
 * looks up the player's saved hero record, picks the current and next level rows from the level
 * table, and toggles the lock, call and unlock-text objects. The properties read that cached
 * state: star count, level, star-up shard cost, gold cost and item costs. OnClickBtCall routes a
 * click on the call button by hero id and unlock type to a gift box, a call panel or a battle
 * scene. SetData must run before any property or handler, because they all read the stored config.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HeroItem : MonoBehaviour
{
    public Animator m_aniBreathe;
    public GameObject m_goLock;

    /// <summary>
    /// 抢令箭的 在主界面显示的解锁文字君
    /// </summary>
    public GameObject m_goLockOther;
    public GameObject m_goCall;
    public Text m_tfLockDes;
    public Text m_tfTalentDes;

    private SingleHeroInfo _heroinfo;


    public SingleHeroInfo m_heroInfo
    {
        get { return _heroinfo; }
    }

    /// <summary>
    /// Saved hero record from the data manager's hero library. It stays null when the library has
    /// no entry for this hero id, and several members fall back to config values in that case.
    /// </summary>
    private DBSingleHero _dbHeroInfo;

    /// <summary>
    /// 当前等级的信息
    /// </summary>
    private SingleHeroLevelInfo _heroLevelInfo;

    /// <summary>
    /// 下一个星级所需的数据
    /// </summary>
    private SingleHeroLevelInfo _nextHeroLevel;

    //天赋
    private SingleSkillInfo _tanlentSkillInfo;


    public SingleHeroLevelInfo m_heroLevel
    {
        get { return _heroLevelInfo; }
    }

    public SingleHeroLevelInfo m_nextHeroLevel
    {
        get { return _nextHeroLevel; }
    }

    public SingleSkillInfo m_tanlentSkillInfo
    {
        get { return _tanlentSkillInfo; }
    }

    public string m_heroName
    {
        get { return _heroinfo.m_name; }
    }

    /// <summary>
    /// Prefers the star from the current level row and falls back to the config start star when no
    /// row was found.
    /// </summary>
    public int m_sStar
    {
        get
        {
            if (_heroLevelInfo != null)
                return _heroLevelInfo.m_star;
            return _heroinfo.m_sstar;
        }
    }

    public int m_eStar
    {
        get { return _heroinfo.m_estar; }
    }

    /// <summary>
    /// 如果服务器修改了这个英雄，会记录在数据库中
    /// </summary>
    public int m_level
    {
        // With no saved record this is 1, which matches the level-1 row that ResetView loads in
        // that case.
        get
        {
            if (_dbHeroInfo != null)
                return _dbHeroInfo.m_heroLevel;
            return 1;
        }
        set { _dbHeroInfo.m_heroLevel = value; }
    }

    /// <summary>
    /// 如果服务器修改过则返回修改之后的信息
    /// </summary>
    public DBSingleHero m_dbHeroInfo
    {
        get { return _dbHeroInfo; }
    }

    /// <summary> 
    /// 对应当前升星次数+1所需要的碎片数目
    /// </summary>
    public int m_elevelByStar
    {
        // Uses the record's star-up count as an index into the config list, or 0 with no record.
        // For example, an upStarNum of 2 reads the third entry.
        get
        {
            int starNum;
            if (_dbHeroInfo == null)
                starNum = 0;
            else
                starNum = _dbHeroInfo.m_upStarNum;

            return _heroinfo.m_upStarList[starNum];
        }
        set { _dbHeroInfo.m_upStarNum = value; }
    }

    /// <summary>
    /// Scans the current level's cost entries and returns the value of the first one holding a
    /// "gold" key. With costs [{item:3}, {gold:500}] it returns 500.
    /// </summary>
    public int m_levelUpCost
    {
        get
        {
            if (m_nextHeroLevel == null)
                return -1;//-1 表示已经满级
            foreach (Dictionary<string, int> levelUpItem in _heroLevelInfo.m_costList)
            {
                if (levelUpItem.ContainsKey("gold"))
                    return levelUpItem["gold"];
            }
            return 0; //没取到 0
        }
    }

    /// <summary>
    /// Builds a new list on each call holding only cost entries with neither a "gold" nor a "max"
    /// key.
    /// </summary>
    public List<Dictionary<string, int>> m_itemList
    {
        get
        {
            List<Dictionary<string, int>> ret = new List<Dictionary<string, int>>();
            foreach (Dictionary<string, int> item in _heroLevelInfo.m_costList)
            {
                if (item.ContainsKey("gold") || item.ContainsKey("max"))
                    continue;
                ret.Add(item);
            }
            return ret;
        }
    }

    public Transform m_trfSelf;
    public GameObject m_goSelf;

    /// <summary>
    /// Caches the transform and GameObject so other code can reach them through the public fields.
    /// </summary>
    private void Awake()
    {
        m_trfSelf = transform;
        m_goSelf = gameObject;
    }

    /// <summary>
    /// heroPanel
    /// 数据包括英雄信息 和 当前等级信息
    /// </summary>
    public void SetData(SingleHeroInfo data)
    {
        _heroinfo = data;
        // ResetView reads _heroinfo, so the assignment above must come first.
        ResetView();
        m_tfLockDes.text = _heroinfo.m_unlockDes;
        m_tfTalentDes.text = _heroinfo.m_des;
        // The talent skill is resolved once here from the config skill list and is not refreshed
        // by ResetView.
        _tanlentSkillInfo = TableTool.GetSkillInfoForTanlent(_heroinfo.m_skillList);
    }

    /// <summary>
    /// Re-reads the saved record on every call, so calling it again after the player data changes
    /// refreshes the level rows and the lock visuals.
    /// </summary>
    public void ResetView()
    {
        //heroPanel 数据已经加载确保可以读取 heroLibrary
        _dbHeroInfo =
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.GetInfoByHeroId(_heroinfo.m_id);
        // Unlock state comes from PlayerData, not from whether a saved record exists, so an
        // unlocked hero can still have a null record.
        if (IsHeroUnlock())
        {
            //已经解锁的是生成的dbinfo重新刷才有英雄等级
            if (_dbHeroInfo != null)
            {
                m_goLockOther.SetActive(false);
                _heroLevelInfo =
                   BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroLevelInfo.
                       GetInfoByIdAndLevel(_dbHeroInfo.m_id, _dbHeroInfo.m_heroLevel);
                _nextHeroLevel =
                BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroLevelInfo.
                    GetInfoByIdAndLevel(_dbHeroInfo.m_id, _dbHeroInfo.m_heroLevel + 1);
            }
            else
            {
                // The extra unlock text is only switched on when the next scene is "Main". Outside
                // Main it keeps its previous state.
                if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "Main")
                {
                    m_goLockOther.SetActive(true);
                }
                //已经解锁的是原来配置的等级信息
                _heroLevelInfo =
                   BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroLevelInfo.
                       GetInfoByIdAndLevel(_heroinfo.m_id, 1);
                _nextHeroLevel =
                BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroLevelInfo.
                    GetInfoByIdAndLevel(_heroinfo.m_id, 2);
            }
            m_goLock.SetActive(false);
            m_goCall.SetActive(false);
        }
        else
        {
            //没解锁的是配置的等级信息
            _heroLevelInfo =
                BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroLevelInfo.
                    GetInfoByIdAndLevel(_heroinfo.m_id, 1);

            _nextHeroLevel =
               BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroLevelInfo.
                   GetInfoByIdAndLevel(_heroinfo.m_id, 2);
            m_goLock.SetActive(true);
            if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "Main")
            {
                // Login-unlocked heroes get no call button, and OnClickBtCall also ignores them.
                if (_heroinfo.m_unlockType == HeroUnlockType.unlock_login) //登录的情况不显示召唤按钮
                    m_goCall.SetActive(false);
                m_goLockOther.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Asks PlayerData by config id, so the answer does not depend on _dbHeroInfo.
    /// </summary>
    public bool IsHeroUnlock()
    {
        return BaseAllSceneSingleton<PlayerData>.GetInstance().IsHeroUnlock(_heroinfo.m_id);
    }

    public void OnClickBtItem()
    {
    }

    /// 英雄解锁对话框
    public void OnClickBtCall()
    {
        if (_heroinfo.m_unlockType == HeroUnlockType.unlock_login)
            return;

        // Scrolling is turned off before any panel or scene change is opened, including the
        // early-return branches below.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;

        //判断是否解锁过
        if (m_heroInfo.m_id == 100003)
        {
            // This hero opens gift 5 only while it has no saved record. With a record it falls
            // through to the unlock-type switch.
            if (m_dbHeroInfo == null)//没解锁过,弹出礼包购买页面
            {
                SingleGiftInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(5);
                info.m_isHidePrePanel = false;
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", info);
                return;
            }
        }
        else if (m_heroInfo.m_id == 100008)
        {
            // This hero always opens the call panel, whatever its unlock type.
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("heroCallPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, this);
            return;
        }

        switch (_heroinfo.m_unlockType)
        {
            case HeroUnlockType.unlock_gift:
                // For gift unlocks the unlock cost value is used as the gift id.
                SingleGiftInfo giftInfo =
                    BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(_heroinfo.m_unlockCostValue);
                giftInfo.m_isHidePrePanel = false;
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", giftInfo);
                break;
            case HeroUnlockType.unlock_heroClips:
                {
                    // Plays the door "close" transition and passes a callback that loads the
                    // BattlePower scene.
                    BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close",
                         () => { BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattlePower", false); });
                    break;
                }
            case HeroUnlockType.unlock_beatBoss:
                // An already unlocked hero opens the call panel, otherwise the door transition
                // leads to the BattleBoss scene.
                if (BaseAllSceneSingleton<PlayerData>.GetInstance().IsHeroUnlock(_heroinfo.m_id))
                {
                    BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("heroCallPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, this);
                }
                else
                    BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close",
                         () => { BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleBoss", false); });
                break;

            default:
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("heroCallPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, this);
                break;
        }


    }

    public void PlayAni()
    {
        m_aniBreathe.Play("breathe");
    }

    public void StopAni()
    {
        // Switches the animator to the "null" state, which is how the breathing loop is stopped.
        m_aniBreathe.Play("null");
    }

    public void SaveSelectedHeroId()
    {
        // Records this hero's config id as the one chosen for the next fight.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId = _heroinfo.m_id;
    }
}
