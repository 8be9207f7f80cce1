/*
 * A Button that adds a press cooldown, a delayed event, a bounce and a click sound. A press counts
 * only once counter has reached clickCd; it is then reset to 0 and refilled in Update with
 * unscaled time. At full time scale the press bounces, sounds and fires the base event after delay
 * seconds through a DOTween sequence; below it, it sounds and fires at once. ButtonParam, when
 * present, supplies both timings in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(ButtonParam))]
[AddComponentMenu("UI/MyButton", 1)]  //加到UI菜单  
public class MyButton : Button
{


    private Transform myTransform;
    private AudioSource audioSource;
    private float counter;
    /// <summary>
    /// While a delayed event is pending the counter stops, so with delay 0.3 and clickCd 0.3
    /// accepted presses are at least 0.6 seconds apart.
    /// </summary>
    private bool isDealing;
    private Image img;
    private Material _grayMat;

    private PointerEventData pData;
    private BaseEventData bData;

    private float originScale = 1;

    private float clickCd = 0.3f;
    private float delay = 0.3f;


    private bool able = true;

    // Use this for initialization
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        myTransform = transform;
        originScale = myTransform.localScale.x;
        audioSource = GetComponent<AudioSource>();
        img = GetComponent<Image>();
        audioSource.playOnAwake = false;
        if(GetComponent<ButtonParam>() != null)
        {
            clickCd=GetComponent<ButtonParam>().ClickCd;
            delay = GetComponent<ButtonParam>().EventDelay;
        }
        // Starting full lets the first press through at once.
        counter = clickCd;
    }

    void OnDestroy()
    {

    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (counter < clickCd && !isDealing)
        {
            counter += Time.unscaledDeltaTime;
        }
    }

    void LateUpdate()
    {
        if (img != null)
        {
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {

		// Presses made with more than one touch are ignored.
		if(InputMgr.GetInstance().TouchCount >1)
		{
			return;
		}
        if (!able)
            return;
        if (counter >= clickCd)
        {
			// DOTween runs on scaled time by default, so below time scale 1 the delayed path would
			// slow down or, at 0, never fire; such presses skip the bounce and fire now.
			if(Time.timeScale < 1)
			{
				counter =0;
				isDealing = true;
				isDealing = false;
                MySoundEmiter();
				base.OnPointerClick(eventData);
				return;
			}
            counter = 0;
            isDealing = true;
            // The event is kept for the delayed base call.
            pData = eventData;
            MyScaler();
            MySoundEmiter();
            Sequence s = DOTween.Sequence();
                s.PrependInterval(delay);
                s.AppendCallback(delayDealPointerClick);
            s.SetAutoKill(true);
                s.Play();
        }
    }

    /// <summary>
    /// Submit follows the click path with its data in bData, but has no touch-count check.
    /// </summary>
    public override void OnSubmit(BaseEventData eventData)
    {
        if (!able)
            return;
        if (counter >= clickCd)
        {
			if(Time.timeScale < 1)
			{
				counter =0;
				isDealing = true;
				isDealing = false;
                MySoundEmiter();
				base.OnSubmit(eventData);
				return;
			}
            counter = 0;
            isDealing = true;
            bData = eventData;
            MyScaler();
            MySoundEmiter();
            Sequence s = DOTween.Sequence();
                s.PrependInterval(delay);
                s.AppendCallback(delayDealSubmit);
            s.SetAutoKill(true);
                s.Play();
        }
    }

    private void delayDealSubmit()
    {
        isDealing = false;
        base.OnSubmit(bData);       
    }

    private void delayDealPointerClick()
    {
        isDealing = false;
        base.OnPointerClick(pData);       
    }

    // 按钮缩放
    private void MyScaler()
    {
        // Bounce targets are multiples of originScale from Start; with 0.8 they run 0.896, 0.704,
        // 0.864, 0.8 over 0.38 seconds.
        myTransform.localScale = new Vector3(1, 1, 1);


        Sequence s = DOTween.Sequence();
        s.Append(myTransform.DOScale(1.12f * originScale, 0.14f).SetEase(Ease.InBack))
            .Append(myTransform.DOScale(0.88f * originScale, 0.12f).SetEase(Ease.InBack))
            .Append(myTransform.DOScale(1.08f * originScale, 0.06f).SetEase(Ease.InBack))
            .Append(myTransform.DOScale(1f * originScale, 0.06f).SetEase(Ease.InBack));
        s.SetAutoKill(true);
        s.Play();
    }

    private void MySoundEmiter()
    {
		SoundManager.GetInstance().PlayEffect(audioSource, AudioDefine.btn_Normal);
    }

    /*失能或者还原*/
    public void EnableTouch(bool enable,bool canClick =false)
    {
        if(enable)
        {
            able = enable;
            interactable = enable;
        }
        else
        {
            able = canClick;
            interactable = canClick;
        }

        // Fetched here as well so the method works when called before Start.
        img = GetComponent<Image>();
        if (!enable)
        {
            if (img != null)
            {
                // One gray material per button, made the first time and used again after.
                if (_grayMat == null)
                {
                    _grayMat = new Material(Shader.Find("Hidden/Gray"));
                }
                img.material = _grayMat;
            }
        }
        else
        {
            if (img != null)
            {
                img.material = null;
            }
        }
    }

    /// <summary>
    /// With a ButtonParam present, Start copies its values over clickCd and delay, so these setters
    /// only hold when called after Start.
    /// </summary>
    public void SetTouchCd(float cd)
    {
        clickCd = cd;
    }

    public void SetTouchEventDelay(float delay)
    {
        this.delay = delay;
    }
}
