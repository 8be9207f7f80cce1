using UnityEngine.UI;

/// <summary>
/// The weapon scene: a button for each owned weapon ("weapon_N", N its row id) with its name, level
/// and stars, the one the fighting hero wears marked; a tap on one equips it on the fighting hero.
/// Back returns to the scene the player came from.
/// </summary>
public class WeaponSelect : BaseScene<WeaponSelect>
{
    private const string WEAR_MARK = " 装备中";

    public Button m_itemTemplate;

    private string _backScene;

    public override void Awake()
    {
        base.Awake();
        _dgtBackKey = OnClickBtBack;
    }

    public override void Start()
    {
        base.Start();
        _backScene = SceneMgr.GetInstance().m_lastScene;
        m_itemTemplate.gameObject.SetActive(false);
        PlayerData.GetInstance().RefreshWeaponDataList();
        foreach (DBSingleWeapon weapon in PlayerData.GetInstance().m_weaponDataList)
        {
            Button item = Instantiate(m_itemTemplate, m_itemTemplate.transform.parent);
            item.gameObject.name = "weapon_" + weapon.m_id;
            item.gameObject.SetActive(true);
            int uid = weapon.m_id;
            item.onClick.AddListener(() => Equip(uid));
        }
        RefreshView();
    }

    private void Equip(int uid)
    {
        DBSingleHero hero = DataMgr.GetInstance().m_dbHeroLib.GetInfoByHeroId(PlayerData.GetInstance().m_curFightingHeroId);
        if (hero != null)
        {
            hero.m_wearWeaponId = uid;
            RefreshView();
        }
    }

    private void RefreshView()
    {
        DBSingleHero hero = DataMgr.GetInstance().m_dbHeroLib.GetInfoByHeroId(PlayerData.GetInstance().m_curFightingHeroId);
        foreach (DBSingleWeapon weapon in PlayerData.GetInstance().m_weaponDataList)
        {
            SingleWeaponInfo info = ConfigMgr.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(weapon.m_weaponId);
            Text text = m_itemTemplate.transform.parent.Find("weapon_" + weapon.m_id).GetComponent<Text>();
            bool isWorn = hero != null && hero.m_wearWeaponId == weapon.m_id;
            text.text = info.m_name + " LV." + weapon.m_level + " ★" + weapon.m_star + (isWorn ? WEAR_MARK : string.Empty);
        }
    }

    public void OnClickBtBack()
    {
        UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "close", () =>
        {
            SceneMgr.GetInstance().LoadScene(_backScene);
        });
    }
}
