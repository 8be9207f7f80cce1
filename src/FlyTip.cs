/*
 * Shows a floating battle text: Create instantiates the prefab under the current scene root at its
 * centre, draws it above its siblings and stores the text; Start then shows that text, moves it up
 * 300 local units over one second, fades image and text to zero alpha over one second and destroys
 * the object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;



public class FlyTip : MonoBehaviour
{
    private Transform myTransform;

    public Text txt;
    public Image img;

    public string content;
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

        myTransform = transform;
        txt.text = content;
        Sequence s = DOTween.Sequence();
        s.Append(myTransform.DOBlendableLocalMoveBy(new Vector3(0,300,0), 1, false));
        s.AppendCallback(() =>
        {
            img.DOColor(new Color(img.color.r, img.color.g, img.color.b, 0), 1);
            txt.DOColor(new Color(txt.color.r, txt.color.g, txt.color.b, 0), 1);
        });
        s.AppendInterval(1f);
        s.AppendCallback(() =>
        {
            Destroy(gameObject);
        });

        s.SetAutoKill(true);
        s.Play();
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


    // 创建战斗字效
    public static FlyTip Create(string content)
    {
        UnityEngine.Object prefab = Resources.Load("Prefab/battle/FlyTip");
        GameObject go = Instantiate(prefab) as GameObject;
        go.transform.SetParent(SceneMgr.GetInstance().m_goCurScene.transform);
        go.transform.localPosition = new Vector3(0, 0, 0);
        go.transform.localScale = new Vector3(1, 1);
        go.transform.SetAsLastSibling();
        FlyTip script = go.GetComponent<FlyTip>();
        // Start reads content later, before the object's first frame, so assigning it after
        // Instantiate still reaches the label.
        script.content = content;
        return script;
    }
}
