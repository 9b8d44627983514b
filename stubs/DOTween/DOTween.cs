// Stand-in for DOTween (DG.Tweening), not the real library: written from the scripts' calls.
// Tweens run on the engine's frame clock: the engine calls DOTween.UpdateAll() once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal float duration;
        internal float elapsed;
        internal bool done;
        internal TweenCallback onComplete;
        internal AnimationCurve ease;
        internal UnityEngine.Object target;   // null for a Sequence (nothing to lose)
        internal Action<float> apply;          // writes start + (end - start) * k

        internal bool TargetGone { get { return apply != null && target == null; } }

        internal float Ease(float x)
        {
            if (ease != null) return ease.Evaluate(x);
            return 1f - (1f - x) * (1f - x);   // OutQuad
        }
    }

    public class Tweener : Tween { }

    public class Sequence : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> live = new List<Tween>();
        static readonly List<Tween> pending = new List<Tween>();

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static T Add<T>(T t) where T : Tween { pending.Add(t); return t; }

        internal static void UpdateAll()
        {
            live.AddRange(pending);
            pending.Clear();
            float dt = Time.deltaTime;
            for (int i = 0; i < live.Count; i++)
            {
                Tween t = live[i];
                if (t.done) continue;
                try
                {
                    if (t.TargetGone) { t.done = true; continue; }
                    t.elapsed += dt;
                    if (t.elapsed < t.duration - 1e-4f)   // float frame sums: 60 frames of 1/60 make 1 s
                    {
                        if (t.apply != null) t.apply(t.Ease(t.elapsed / t.duration));
                        continue;
                    }
                    t.done = true;
                    if (t.apply != null) t.apply(1f);   // the exact end value
                    if (t.onComplete != null) t.onComplete();
                }
                catch (Exception e)
                {
                    t.done = true;
                    EngineHost.ReportError(e);
                }
            }
            live.RemoveAll(t => t.done);
        }

        internal static void ResetAll()
        {
            live.Clear();
            pending.Clear();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        {
            t.ease = curve;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Make(UnityEngine.Object target, float duration, Action<float> apply)
        {
            return DOTween.Add(new Tweener { target = target, duration = duration, apply = apply });
        }

        static Vector3 Between(Vector3 a, Vector3 b, float k) { return a + (b - a) * k; }

        static float Between(float a, float b, float k) { return a + (b - a) * k; }

        /// <summary>
        /// Every shortcut here reads its start value when called, unlike DOTween, which reads it
        /// when the tween starts playing; a change made in between is lost here.
        /// </summary>
        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            Vector3 start = t.localScale, end = Vector3.one * endValue;
            return Make(t, duration, k => t.localScale = Between(start, end, k));
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 start = t.position;
            return Make(t, duration, k => t.position = Between(start, endValue, k));
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            float start = t.position.x;
            return Make(t, duration, k => { Vector3 p = t.position; p.x = Between(start, endValue, k); t.position = p; });
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 start = t.localPosition;
            return Make(t, duration, k => t.localPosition = Between(start, endValue, k));
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            float start = t.localPosition.x;
            return Make(t, duration, k => { Vector3 p = t.localPosition; p.x = Between(start, endValue, k); t.localPosition = p; });
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            float start = t.localPosition.y;
            return Make(t, duration, k => { Vector3 p = t.localPosition; p.y = Between(start, endValue, k); t.localPosition = p; });
        }

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
        {
            float start = r.color.a;
            return Make(r, duration, k => { Color c = r.color; c.a = Between(start, endValue, k); r.color = c; });
        }
    }
}
