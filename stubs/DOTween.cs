// A small working replacement for DOTween (DG.Tweening): tweens move their value linearly over their
// duration and sequences fire their intervals and callbacks on time, all driven by the engine
// stand-in's frame loop. A tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float delay, elapsed, duration;
        internal TweenCallback onComplete;
        internal Object target;
        internal bool begun, done;

        protected Tween()
        {
            DOTween.tweens.Add(this);
        }

        internal virtual void Begin()
        {
        }

        internal abstract void Apply(float t);

        internal void Advance(float dt)
        {
            if (!ReferenceEquals(target, null) && target == null)
            {
                done = true;
                return;
            }
            elapsed += dt;
            float t = elapsed - delay;
            if (t < 0)
            {
                return;
            }
            if (!begun)
            {
                begun = true;
                Begin();
            }
            Apply(Math.Min(t, duration));
            if (t >= duration)
            {
                done = true;
                onComplete?.Invoke();
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Action<float>> start;
        private Action<float> set;

        internal Tweener(Object target, float duration, Func<Action<float>> start)
        {
            this.target = target;
            this.duration = duration;
            this.start = start;
        }

        internal override void Begin() => set = start();

        /// <summary>
        /// Progress here is plain t / duration with no ease, so the values between start and end
        /// differ from DOTween, whose default ease is OutQuad.
        /// </summary>
        internal override void Apply(float t) => set(duration <= 0 ? 1 : t / duration);
    }

    public class Sequence : Tween
    {
        internal readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
        private int fired;

        internal override void Apply(float t)
        {
            while (fired < callbacks.Count && callbacks[fired].Key <= t)
            {
                callbacks[fired++].Value?.Invoke();
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        internal static void Tick(float dt)
        {
            foreach (Tween t in tweens.ToList())
            {
                try
                {
                    t.Advance(dt);
                }
                catch (Exception e)
                {
                    t.done = true;
                    EngineHost.Report(e);
                }
            }
            tweens.RemoveAll(t => t.done);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.callbacks.Add(new KeyValuePair<float, TweenCallback>(s.duration, callback));
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        private static Tweener Move(Transform tr, float duration, Func<Vector3> from, Action<Vector3> set, Func<Vector3, Vector3> to)
        {
            return new Tweener(tr, duration, () =>
            {
                Vector3 a = from(), b = to(a);
                return p => set(Vector3.Lerp(a, b, p));
            });
        }

        public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration) =>
            Move(tr, duration, () => tr.localScale, v => tr.localScale = v, a => endValue);

        public static Tweener DOScale(this Transform tr, float endValue, float duration) =>
            tr.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform tr, float endValue, float duration) =>
            Move(tr, duration, () => tr.localScale, v => tr.localScale = v, a => new Vector3(a.x, endValue, a.z));

        public static Tweener DOLocalMove(this Transform tr, Vector3 endValue, float duration) =>
            Move(tr, duration, () => tr.localPosition, v => tr.localPosition = v, a => endValue);

        public static Tweener DOLocalMoveY(this Transform tr, float endValue, float duration) =>
            Move(tr, duration, () => tr.localPosition, v => tr.localPosition = v, a => new Vector3(a.x, endValue, a.z));

        public static Tweener DOMove(this Transform tr, Vector3 endValue, float duration) =>
            Move(tr, duration, () => tr.position, v => tr.position = v, a => endValue);

        public static Tweener DOFillAmount(this Image image, float endValue, float duration)
        {
            return new Tweener(image, duration, () =>
            {
                float a = image.fillAmount;
                return p => image.fillAmount = a + (endValue - a) * p;
            });
        }

        public static Tweener DOFade(this Image image, float endValue, float duration)
        {
            return new Tweener(image, duration, () =>
            {
                float a = image.color.a;
                return p => image.color = new Color(image.color.r, image.color.g, image.color.b, a + (endValue - a) * p);
            });
        }
    }
}
