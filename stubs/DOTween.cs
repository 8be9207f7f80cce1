// Stand-in for DOTween (DG.Tweening): tweens and sequences that advance once a frame from
// UnityEngine.Host.Ticked, by scaled time (or unscaled time when DOTween.defaultTimeScaleIndependent
// was true at creation), apply their ease, and call OnStart/OnComplete/AppendCallback in time order.
// Only the members the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, InQuad, OutQuad, InBack, OutBack, InOutBack }

    public static class DOTween
    {
        // Read when a tween or sequence is created: true makes it run on unscaled time.
        public static bool defaultTimeScaleIndependent;

        public static Sequence Sequence() { return new Sequence(); }

        // A value tween from startValue to endValue with no target, handing each value to setter.
        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(null, duration, null, e => setter(startValue + (endValue - startValue) * e));
        }
    }

    /// <summary>Base of tweeners and sequences: a timed run from local time 0 to duration.</summary>
    public abstract class Tween
    {
        internal float duration, elapsed;
        internal Ease ease;
        internal bool unscaled = DOTween.defaultTimeScaleIndependent;
        internal bool autoKill = true, killed, started, completed;
        internal Sequence parent;
        internal TweenCallback onStart, onComplete;

        // Frame times add up with float error; this much short of the end counts as the end.
        internal const float Epsilon = 1e-4f;

        internal Tween() { TweenManager.Add(this); }

        internal abstract bool TargetGone { get; }
        internal abstract void Startup();
        internal abstract void Render(float time);

        // Moves the tween to local time `time`, starting it first if needed; completes it at the end.
        internal void Goto(float time)
        {
            if (killed || completed) return;
            if (!started)
            {
                started = true;
                Startup();
                Fire(onStart);
                if (killed) return;
            }
            if (time >= duration - Epsilon) time = duration;
            Render(Math.Min(time, duration));
            if (killed || time < duration) return;
            completed = true;
            Fire(onComplete);
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogError("DOTween callback error: " + e); }
        }

        public void Kill() { killed = true; }
    }

    /// <summary>A tween of one value: captures its start when it starts and applies the eased progress.</summary>
    public class Tweener : Tween
    {
        readonly UnityEngine.Object _target;
        readonly Action _startup;
        readonly Action<float> _apply;

        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            _target = target;
            this.duration = duration;
            _startup = startup;
            _apply = apply;
            ease = Ease.OutQuad;
        }

        internal override bool TargetGone { get { return !ReferenceEquals(_target, null) && _target == null; } }
        internal override void Startup() { if (_startup != null) _startup(); }
        internal override void Render(float time)
        {
            if (TargetGone) { killed = true; return; }
            _apply(Eases.Eval(ease, duration > 0 ? time / duration : 1));
        }
    }

    /// <summary>
    /// A timeline of tweens, intervals and callbacks run one after another. Its ease (Linear unless
    /// set) remaps the timeline's time; overshoot is clamped and the timeline never runs backwards.
    /// </summary>
    public class Sequence : Tween
    {
        class Item { public float at; public Tween tween; public TweenCallback callback; public bool done; }

        readonly List<Item> _items = new List<Item>();
        float _pos;

        internal Sequence() { ease = Ease.Linear; }

        internal override bool TargetGone
        {
            get
            {
                foreach (var i in _items)
                    if (i.tween != null && !i.done && i.tween.TargetGone) return true;
                return false;
            }
        }

        internal override void Startup() { }

        internal override void Render(float time)
        {
            float p = duration > 0 ? time / duration : 1;
            _pos = p >= 1 ? duration : Math.Max(_pos, Math.Min(duration, Eases.Eval(ease, p) * duration));
            for (int n = 0; n < _items.Count; n++)
            {
                if (killed) return;
                var i = _items[n];
                if (i.done || i.at > _pos + Epsilon) continue;
                if (i.callback != null)
                {
                    i.done = true;
                    Fire(i.callback);
                }
                else
                {
                    if (i.tween.TargetGone) { killed = true; return; }
                    i.tween.Goto(_pos - i.at);
                    i.done = i.tween.completed || i.tween.killed;
                }
            }
        }

        public Sequence Append(Tween t)
        {
            t.parent = this;
            _items.Add(new Item { at = duration, tween = t });
            duration += t.duration;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            _items.Add(new Item { at = duration, callback = callback });
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence PrependInterval(float interval)
        {
            foreach (var i in _items) i.at += interval;
            duration += interval;
            return this;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        // Tweens play by themselves from the next frame; Play only returns the tween.
        public static T Play<T>(this T t) where T : Tween { return t; }
    }

    public static class ShortcutExtensions
    {
        static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }
        static Vector3 Lerp(Vector3 a, Vector3 b, float e, bool snapping)
        {
            return new Vector3(Snap(a.x + (b.x - a.x) * e, snapping), Snap(a.y + (b.y - a.y) * e, snapping), Snap(a.z + (b.z - a.z) * e, snapping));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default(Vector3);
            return new Tweener(target, duration, () => from = target.position, e => target.position = Lerp(from, endValue, e, snapping));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default(Vector3);
            return new Tweener(target, duration, () => from = target.localPosition, e => target.localPosition = Lerp(from, endValue, e, snapping));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.localPosition.x, e =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(Snap(from + (endValue - from) * e, snapping), p.y, p.z);
            });
        }

        // Moves by the given amount, adding only each frame's change so other moves can run alongside.
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            float last = 0;
            return new Tweener(target, duration, null, e =>
            {
                Vector3 p = target.localPosition;
                float d = e - last;
                last = e;
                target.localPosition = new Vector3(Snap(p.x + byValue.x * d, snapping), Snap(p.y + byValue.y * d, snapping), Snap(p.z + byValue.z * d, snapping));
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default(Vector3);
            return new Tweener(target, duration, () => from = target.localScale, e => target.localScale = Lerp(from, endValue, e, false));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }
    }

    public static class ShortcutExtensions46
    {
        static float Mix(float a, float b, float e) { return a + (b - a) * e; }

        // Image and Text both come here through Graphic.
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = default(Color);
            return new Tweener(target, duration, () => from = target.color, e =>
                target.color = new Color(Mix(from.r, endValue.r, e), Mix(from.g, endValue.g, e), Mix(from.b, endValue.b, e), Mix(from.a, endValue.a, e)));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.color.a, e =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, Mix(from, endValue, e));
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.alpha, e => target.alpha = Mix(from, endValue, e));
        }
    }

    /// <summary>An animation component set up in the editor; here a timed run of `duration` seconds.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1;
        public UnityEvent onComplete = new UnityEvent();

        Tweener _tween;

        // Starts the run unless one is playing; onComplete is invoked when it ends.
        public void DOPlayForward()
        {
            if (_tween != null && !_tween.killed && !_tween.completed) return;
            _tween = new Tweener(this, duration, null, e => { });
            _tween.OnComplete(() => { if (onComplete != null) onComplete.Invoke(); });
        }
    }

    static class Eases
    {
        const float Back = 1.70158f;

        internal static float Eval(Ease ease, float t)
        {
            if (t <= 0) t = 0;
            if (t >= 1) return 1;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InQuad: return t * t;
                case Ease.InBack: return t * t * ((Back + 1) * t - Back);
                case Ease.OutBack: t -= 1; return t * t * ((Back + 1) * t + Back) + 1;
                case Ease.InOutBack:
                    {
                        const float s = Back * 1.525f;
                        t *= 2;
                        if (t < 1) return 0.5f * (t * t * ((s + 1) * t - s));
                        t -= 2;
                        return 0.5f * (t * t * ((s + 1) * t + s) + 2);
                    }
                default: return -t * (t - 2); // OutQuad
            }
        }
    }

    /// <summary>Advances every free-standing tween and sequence once a frame from Host.Ticked.</summary>
    static class TweenManager
    {
        static readonly List<Tween> _tweens = new List<Tween>();
        static bool _hooked;

        internal static void Add(Tween t)
        {
            if (!_hooked)
            {
                _hooked = true;
                Host.Ticked += Tick;
            }
            _tweens.Add(t);
        }

        // Tweens made during this tick (e.g. in a callback) first advance on the next one.
        static void Tick()
        {
            foreach (var t in _tweens.ToArray())
            {
                if (t.killed || t.completed || t.parent != null) continue;
                if (t.TargetGone) { t.killed = true; continue; }
                t.elapsed += t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                try { t.Goto(t.elapsed); }
                catch (Exception e) { t.killed = true; Debug.LogError("DOTween error: " + e); }
                if (t.completed && t.autoKill) t.killed = true;
            }
            _tweens.RemoveAll(t => t.killed || t.completed || t.parent != null);
        }
    }
}
