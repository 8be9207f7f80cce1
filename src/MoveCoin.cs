/*
 * Flies one coin: Start places it near pos with a random offset of -80 to 79 on each axis, scaled
 * by 0.01, then tweens it to local point (-250, 600, 0) over t plus up to one extra second; at the
 * end it plays the gold sound, adds 10 coins to BattleData and destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class MoveCoin : MonoBehaviour
{

    private Transform myTransform;
    public Transform des;

    private AudioSource audioSource;

    public float t = 0.5f;

    private int coinValue = 10;

    public Vector3 pos { get; set; }

    public int postNum { get; set; }

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        myTransform = transform;
        audioSource = GetComponent<AudioSource>();
        myTransform.localScale = new Vector3(1, 1, 1);

        float offsetX = Random.Range(-80, 80);
        float offsetY = Random.Range(-80, 80);

        // E.g. pos (500, 200) with offsets (10, -20) gives position (5.1, 1.8).
        myTransform.position = new Vector3(pos.x + offsetX, pos.y + offsetY, pos.z) * 0.01f;

        float extraTime = Random.Range(0f, 1f);

        Sequence sequence = DOTween.Sequence();
        sequence.Append(myTransform.DOLocalMove(new Vector3(-250, 600, 0), t + extraTime, false).SetEase(Ease.InSine));
        sequence.AppendCallback(() =>
        {
            SoundManager.GetInstance().PlayEffect(audioSource, AudioDefine.ui_GetGold);
            BattleData.GetInstance().AddCoin(coinValue);
            Destroy(gameObject);
        });


        sequence.SetAutoKill(true);
        sequence.Play();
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
}
