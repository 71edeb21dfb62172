// Stand-in for the DOTween plug-in (DG.Tweening): tweens run on the engine's clock, start from the
// value their target has when they start, end on their target value, then OnComplete fires.
// Every ease runs as linear; only the end values matter here.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InBack, OutBack, InOutBack }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();

        static Tween()
        {
            Engine.Updaters.Add(UpdateAll);
            Engine.Resets.Add(running.Clear);
        }

        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, loopsDone;
        internal bool playing = true, started;
        internal TweenCallback onComplete;
        internal Action begin;
        internal Action<float> apply;

        internal Tween() { running.Add(this); }

        static void UpdateAll()
        {
            foreach (Tween t in running.ToList()) t.Update(Engine.Step);
        }

        void Update(float dt)
        {
            if (!running.Contains(this) || !playing) return;
            if (target is Object o && !o) { running.Remove(this); return; }
            if (delay > 0) { delay -= dt; if (delay > 1e-4f) return; dt = -delay; delay = 0; }
            if (!started) { started = true; begin?.Invoke(); }
            elapsed += dt;
            float p = duration <= 0 ? 1 : Math.Min(1f, elapsed / duration);
            apply(p);
            if (p < 1f) return;
            if (loops < 0 || ++loopsDone < loops) { elapsed = 0; return; }
            running.Remove(this);
            onComplete?.Invoke();
        }

        internal void Kill(bool complete)
        {
            if (!running.Remove(this)) return;
            if (!complete) return;
            if (!started) begin?.Invoke();
            apply(1f);
            onComplete?.Invoke();
        }

        internal static int KillTarget(object target, bool complete)
        {
            List<Tween> list = running.Where(t => ReferenceEquals(t.target, target)).ToList();
            foreach (Tween t in list) t.Kill(complete);
            return list.Count;
        }
    }

    public class Tweener : Tween
    {
        internal static Tweener To<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            var tw = new Tweener { target = target, duration = duration };
            T start = default(T);
            tw.begin = () => start = get();
            tw.apply = p => set(lerp(start, end, p));
            return tw;
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return Vector3.Lerp(a, b, t); }

        /// <summary>
        /// The snapping argument is ignored here and in DOMoveY, DOLocalMove and DOAnchorPos. In
        /// DOTween, passing true rounds each tweened value to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweener.To(t, () => t.position, v => t.position = v, endValue, duration, Lerp);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Tweener.To(t, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), endValue, duration, Mathf.Lerp);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweener.To(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, Lerp);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Tweener.To(t, () => t.localScale, v => t.localScale = v, endValue, duration, Lerp);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(Vector3.one * endValue, duration);
        }

        /// <summary>Shakes the scale around its value and comes back to it.</summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            // Vibrato sets how many half-waves of a sine the shake makes, and the shake shrinks
            // linearly to nothing at the end. Elasticity is ignored, unlike in DOTween, where it
            // sets how far the shake swings past the start value on its way back. The end value
            // Vector3.zero is never used. At p of 1, the lerp gives back the captured start, so
            // the scale ends where it began.
            return Tweener.To(t, () => t.localScale, v => t.localScale = v, Vector3.zero, duration,
                (start, end, p) => p >= 1f ? start : start + punch * ((float)Math.Sin(p * Math.PI * Math.Max(1, vibrato)) * (1 - p)));
        }

        public static int DOKill(this Component target, bool complete = false) { return Tween.KillTarget(target, complete); }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return Tweener.To(target, () => target.color, v => target.color = v, endValue, duration,
                (a, b, p) => new Color(Mathf.Lerp(a.r, b.r, p), Mathf.Lerp(a.g, b.g, p), Mathf.Lerp(a.b, b.b, p), Mathf.Lerp(a.a, b.a, p)));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Tweener.To(target, () => target.alpha, v => target.alpha = v, endValue, duration, Mathf.Lerp);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tweener.To<Vector2>(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration,
                (a, b, p) => Vector3.Lerp(a, b, p));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { t.Kill(complete); }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
    }
}

// The game names these namespaces in a `using` and takes no type from them.
namespace DG.Tweening.Core { class NamespacePlaceholder { } }
namespace DG.Tweening.Plugins.Options { class NamespacePlaceholder { } }
