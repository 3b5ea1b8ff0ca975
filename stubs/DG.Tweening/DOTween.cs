// Stand-in for DOTween (DG.Tweening): tweens kept in a list and advanced by the Engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only Linear and Out eases exist here; DOTween also has In, InOut, Elastic and Bounce eases,
    /// among others.
    /// </summary>
    public enum Ease { Unset, Linear, OutSine, OutQuad, OutCubic, OutQuart, OutQuint, OutExpo, OutCirc, OutBack }

    /// <summary>
    /// DOTween's LoopType also has Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal Func<Action<float>> setup;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        internal bool active = true;

        // Advances by dt; returns false once the tween has finished.
        internal bool Advance(float dt)
        {
            elapsed += dt;
            if (apply == null)
                apply = setup();
            float t = elapsed;
            bool done = loops >= 0 && t >= duration * loops;
            int loop = duration <= 0f ? loops - 1 : (int)(t / duration);
            float p = duration <= 0f ? 1f : (t - loop * duration) / duration;
            if (done)
            {
                loop = Math.Max(loops - 1, 0);
                p = 1f;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                p = 1f - p;
            apply(Evaluate(ease, p));
            if (!done)
                return true;
            active = false;
            if (onComplete != null)
                onComplete();
            return false;
        }

        static float Evaluate(Ease ease, float t)
        {
            float u = 1f - t;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.OutCubic: return 1f - u * u * u;
                case Ease.OutQuart: return 1f - u * u * u * u;
                case Ease.OutQuint: return 1f - u * u * u * u * u;
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1f - u * u);
                case Ease.OutBack: return 1f + 2.70158f * (t - 1) * (t - 1) * (t - 1) + 1.70158f * (t - 1) * (t - 1);
                default: return 1f - u * u;
            }
        }
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            // Tweens follow Time.timeScale (the game sets no independent-update tweens).
            Engine.OnTweenUpdate += dt => Update(Time.deltaTime);
            Engine.OnReset += () => tweens.Clear();
        }

        internal static Tweener Add(object target, float duration, Func<Action<float>> setup)
        {
            var t = new Tweener { target = target, duration = duration, setup = setup };
            tweens.Add(t);
            return t;
        }

        static void Update(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active)
                    continue;
                var unityTarget = t.target as UnityEngine.Object;
                if (((object)unityTarget != null && unityTarget == null) || !t.Advance(dt))
                    t.active = false;
            }
            tweens.RemoveAll(t => !t.active);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(null, duration, () =>
            {
                float s = getter();
                return p => setter(s + (endValue - s) * p);
            });
        }

        public static Tweener To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration)
        {
            return Add(null, duration, () =>
            {
                Vector3 s = getter().eulerAngles;
                return p => setter(Quaternion.Euler(s + (endValue - s) * p));
            });
        }

        /// <summary>
        /// Matches only tween targets, as this stub has no ids; DOTween's Kill also matches ids set
        /// with SetId.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || !Equals(t.target, targetOrId))
                    continue;
                n++;
                if (complete)
                    t.Advance(float.MaxValue);
                t.active = false;
            }
            return n;
        }

        // Host: tweens still running (the frame loop settles when this reaches 0).
        public static int TotalPlayingTweens()
        {
            return tweens.FindAll(t => t.active).Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float s = target.alpha;
                return p => target.alpha = s + (endValue - s) * p;
            });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float s = target.color.a;
                return p =>
                {
                    Color c = target.color;
                    c.a = s + (endValue - s) * p;
                    target.color = c;
                };
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector2 s = target.anchoredPosition;
                return p => target.anchoredPosition = s + (endValue - s) * p;
            });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float s = target.anchoredPosition.x;
                return p => target.anchoredPosition = new Vector2(s + (endValue - s) * p, target.anchoredPosition.y);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 s = target.localScale;
                Vector3 e = new Vector3(endValue, endValue, endValue);
                return p => target.localScale = s + (e - s) * p;
            });
        }
    }
}
