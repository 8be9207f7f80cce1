/*
 * Plays a one-shot entrance for an element word and ties its removal to the shared message center.
 * The object drops from scale 20 to 2, pauses, then shrinks to 0.9 while sliding to a fixed local
 * position. About 0.5 s after starting it broadcasts SHOW_ELEMENT_WORD with true, and any instance
 * that receives that message with false destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class ElementEff : MonoBehaviour {
    Transform myTransform;
    void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("SHOW_ELEMENT_WORD", ShowElementWord);
    }
    void Start()
    {
        // Cached before Eff runs, because every tween and callback in the sequence reads
        // myTransform.
        myTransform = transform;
        Eff();
    }

    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("SHOW_ELEMENT_WORD", ShowElementWord);
    }

	void OnEnable() {
	
	}
	
	void OnDisable() {
	
	}

    private void Eff()
    {
        myTransform.localScale = new Vector3(20, 20, 20);
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(myTransform.DOScale(new Vector3(2, 2, 2), 0.14f).SetEase(Ease.InQuad));
        mySequence.AppendInterval(0.16f);
        mySequence.AppendCallback(delegate() 
        {
            myTransform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.2f).SetEase(Ease.InQuad);
            myTransform.DOLocalMove(new Vector3(-309, 267, 0), 0.2f);
        });
        mySequence.AppendInterval(0.2f);
        mySequence.AppendCallback(delegate() 
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("SHOW_ELEMENT_WORD", true);
        });
        mySequence.SetAutoKill(true);
        mySequence.Play();
    }

    public void ShowElementWord(object data)
    {
        bool flag = (bool)data;
        if (flag==false)
        {
            Destroy(gameObject);
        }
    }
}
