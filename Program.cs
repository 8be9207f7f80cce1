using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
class P {
  static void Log(string s) { Console.WriteLine($"[{Time.frameCount} t={Time.time:0.000}] {s}"); }
  static void Main() {
    Host.Boot("/tmp/twtest/save", null);
    var go = new GameObject("a"); var tr = go.transform;
    // sequence like MyButton bounce
    Sequence s = DOTween.Sequence();
    s.Append(tr.DOScale(1.12f, 0.14f).SetEase(Ease.InBack)).Append(tr.DOScale(0.88f, 0.12f).SetEase(Ease.InBack));
    s.AppendCallback(() => Log("cb1 scale=" + tr.localScale.x));
    s.AppendInterval(0.1f);
    s.PrependInterval(0.1f);
    s.AppendCallback(() => Log("cb2"));
    s.OnComplete(() => Log("seq complete"));
    s.SetAutoKill(true); s.Play();
    Tweener tw = tr.DOLocalMove(new Vector3(30, 0, 0), 1).SetEase(Ease.OutQuad);
    tw.OnComplete(() => { Log("move done x=" + tr.localPosition.x); tw.Kill(); });
    float v = -1; DOTween.To(x => v = (float)x, 1, 0, 0.6f).SetEase(Ease.Linear).OnComplete(() => Log("to done v=" + v));
    var go2 = new GameObject("b"); go2.transform.DOMove(new Vector3(5,5,5), 1).OnComplete(() => Log("SHOULD NOT"));
    var img = go.AddComponent<Image>(); img.DOFade(0, 0.5f).OnComplete(() => Log("fade a=" + img.color.a));
    var cg = go.AddComponent<CanvasGroup>(); cg.alpha = 0; cg.DOFade(1, 0.3f).OnComplete(() => Log("cg a=" + cg.alpha));
    Time.timeScale = 0;
    DOTween.defaultTimeScaleIndependent = true;
    var s2 = DOTween.Sequence(); s2.AppendInterval(0.5f); s2.AppendCallback(() => Log("unscaled seq cb"));
    DOTween.defaultTimeScaleIndependent = false;
    var anim = go.AddComponent<DOTweenAnimation>(); anim.duration = 0.4f; anim.DOPlayForward(); anim.onComplete.AddListener(() => Log("anim complete"));
    var sk = go.AddComponent<SkeletonAnimation>();
    sk.state.SetAnimation(0, "effect", false);
    sk.state.Complete += (st, i, n) => Log($"spine complete {i} {n}");
    var sk2 = go.AddComponent<Spine.Unity.SkeletonAnimation>();
    sk2.state.SetAnimation(1, "loop", true);
    sk2.state.Complete += (st, i, n) => { Log($"spine2 complete {i} {n}"); if (n == 2) sk2.Reset(); };
    Host.Frame(); Log("timeScale0 frame: scale=" + tr.localScale.x);
    Time.timeScale = 1;
    Object.Destroy(go2);
    for (int f = 0; f < 40; f++) { Host.Frame(); if (f % 5 == 0) Log($"x={tr.localPosition.x:0.00} s={tr.localScale.x:0.000} v={v:0.00}"); }
    var go3 = new GameObject("c");
    var s3 = DOTween.Sequence(); s3.Append(go3.transform.DOLocalMoveX(5, 0.5f)); s3.AppendCallback(() => Log("SHOULD NOT 3"));
    Host.Frame(); Object.Destroy(go3);
    for (int f = 0; f < 100; f++) Host.Frame();
    Log("errors " + Host.Errors.Count);
  }
}
