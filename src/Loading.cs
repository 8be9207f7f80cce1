/*
 * Runs the loading screen. Start opens the transition door if it is closed, creates LoadEngine and
 * shows a tip when configs are already loaded. Update spins the wait icon, cycles the dots after
 * the text and rotates tips. The two sliders are exposed as m_percent and m_percent2 for
 * LoadEngine to drive.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// Loading 界面
/// </summary>
public class Loading : BaseScene<Loading>
{
    public GameObject m_waitLoading;
    public Text m_tfTip;
    public Slider m_bar;
    public Slider m_bar2;
    public Text m_loading;
    private float m_counter;
    // 控制 loading... 中点的数量
    private int m_pointCounter;
    /// <summary>
    /// Seconds between dot changes, measured in unscaled time.
    /// </summary>
    private float m_time = 0.4f;

    float _tipTimer;
    float _duration = 4;
    float _waitDuration = 1;
    bool _canDisplayTip;
    float _speed = 180;

    public override void Awake()
    {
        base.Awake();
        m_bar.value = 0; // 为了防止编辑器设置, 用代码初始化一次吧
    }

    public override void Start()
    {
        base.Start();
		if (UIMgr.GetInstance().m_stateName == "close") {
			UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform, "open");
		}

        BaseSingleSceneSingleton<LoadEngine>.Init();

        if (ConfigMgr.GetInstance().m_isLoadFinish)
        {
            try
            {
                // Any exception from fetching the tip is swallowed so loading still proceeds.
                DisplayTip();
            }
            catch (Exception)
			{				
			}
        }
    }

    public override void Update()
    {
        base.Update();
        // loading 转动
        m_waitLoading.transform.eulerAngles -= new Vector3(0, 0, Time.deltaTime * _speed);
        // 动态显示文字
        if (m_counter >= m_time)
        {
            m_counter = 0;
            ++m_pointCounter;
            // The dot count cycles 0, 1, 2, 3 and back to 0, one step per 0.4 seconds.
            m_pointCounter = m_pointCounter > 3 ? 0 : m_pointCounter;
        }
        else
        {
            m_counter += Time.unscaledDeltaTime;
        }

        string info = "加载中";
        for (int i = 0; i < m_pointCounter; i++)
        {
            info += ".";
        }
        m_loading.text = info;


        // 提示 tips 换行
        if (_canDisplayTip)
        {
            // Uses scaled time, unlike the dot timer; a new tip appears every 4 seconds once
            // DisplayTip has enabled rotation.
            _tipTimer += Time.deltaTime;
            if (_tipTimer >= _duration)
            {
                m_tfTip.text = "Tips: " + BaseAllSceneSingleton<TipMgr>.GetInstance().GetTipByUseRange(TipUseRange.tip_loading);
                _tipTimer = 0;
            }
        }
    }


    public float m_percent
    {
        get { return m_bar.value; }
        set
        {
            m_bar.value = value;
        }
    }

    public float GetCurProgress2()
    {
        return m_bar2.value;
    }

    public float m_percent2
    {
        get { return m_bar2.value; }
        set
        {
            m_bar2.value = value;
        }
    }

    public void DisplayTip()
    {
        m_tfTip.text = "Tips: " + BaseAllSceneSingleton<TipMgr>.GetInstance().GetTipByUseRange(TipUseRange.tip_loading);
        _canDisplayTip = true;
    }

}
