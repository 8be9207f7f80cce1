/*
 * EventTrigger take on MyButton's press handling: only pointer down is intercepted, with the same
 * cooldown, bounce, sound and delay before the base EventTrigger runs its pointer-down entries. It
 * has no touch-count check and leaves interactable alone, and its clickCd and delay are public,
 * though Start still overwrites them from ButtonParam when one is present.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

[AddComponentMenu("UI/NewButton")]  //加到UI菜单  
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(ButtonParam))]
public class NewButton : EventTrigger
{
    private Transform myTransform;
    private AudioSource audioSource;
    private float counter;
    /// <summary>
    /// The counter stops while a delayed event is pending, so the cooldown starts after the event
    /// fires.
    /// </summary>
    private bool isDealing;
    private Image img;
    private Material _grayMat;

    private PointerEventData pData;
    private BaseEventData bData;

    private float originScale = 1;

    public float clickCd = 0.3f;
    public float delay = 0.3f;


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
        if (GetComponent<ButtonParam>() != null)
        {
            clickCd = GetComponent<ButtonParam>().ClickCd;
            delay = GetComponent<ButtonParam>().EventDelay;
        }
        // Starting full lets the first press through.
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

    public override void OnPointerDown(PointerEventData eventData)
    {

        if (!able)
            return;
        if (counter >= clickCd)
        {
            // DOTween's default scaled time would stall the delayed call when paused, so slowed or
            // paused presses skip the bounce and fire now.
            if (Time.timeScale < 1)
            {
                counter = 0;
                isDealing = true;
                isDealing = false;
                MySoundEmiter();
                base.OnPointerDown(eventData);
                return;
            }
            counter = 0;
            isDealing = true;
            // Kept for the delayed base call.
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

    private void delayDealPointerClick()
    {
        isDealing = false;
        base.OnPointerDown(pData);
    }

    // 按钮缩放
    private void MyScaler()
    {
        // Targets are multiples of originScale, ending back at it after 0.38 seconds.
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
        SoundManager.GetInstance().PlayEffect(audioSource,AudioDefine.btn_Normal);
    }

    /*失能或者还原*/
    public void EnableTouch(bool enable, bool gray = false)
    {
        able = enable;
        // Fetched here as well so it works when called before Start.
        img = GetComponent<Image>();
        if (!enable)
        {
            if (img != null && gray)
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
    /// With a ButtonParam present, Start overwrites clickCd and delay, so values set before Start
    /// do not last.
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
