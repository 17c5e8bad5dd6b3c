// Stand-in for the DOTween tween engine (DG.Tweening): a small working tween engine driven by UnityEngine.Player.Tick.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T pNewValue);
    public delegate void TweenCallback();

    /// <summary>
    /// Only seven of DOTween's easing curves are listed here, while the real Ease enum has many
    /// more.
    /// </summary>
    public enum Ease { Linear, InOutBack, OutExpo, OutQuint, OutBounce, InOutBounce, OutQuad }
    public enum LoopType { Restart, Yoyo }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        static DOTween() { Player.Tick += Update; }

        /// <summary>
        /// Only float, Vector3 and Color tweens can be made here, unlike DOTween, which also tweens
        /// types such as Vector2, Quaternion and int.
        /// </summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new Tween<float>(getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e);
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => new Tween<Vector3>(getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e);
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => new Tween<Color>(getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e);

        internal static void Add(Tweener t) => tweens.Add(t);

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray())   // tweens made by callbacks start next frame
            {
                try { t.Step(dt); }
                catch (Exception e) { Console.WriteLine(e); t.killed = true; }   // a throwing tween is dropped
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    public abstract class Tweener
    {
        public TweenCallback onComplete, onUpdate;
        internal bool killed;
        internal UnityEngine.Object target;
        readonly float duration;
        Ease ease = Ease.OutQuad;
        LoopType loopType;
        int loops = 1;
        float delay, delayed, elapsed;
        bool autoKill = true, paused, started, complete;

        internal Tweener(float duration) { this.duration = duration; DOTween.Add(this); }

        internal abstract void Capture();
        internal abstract void Set(float e);
        // a shortcut's target destroyed: the tween ends quietly
        bool Dead => (object)target != null && target == null;

        public Tweener SetEase(Ease e) { ease = e; return this; }
        public Tweener SetAutoKill(bool autoKillOnCompletion) { autoKill = autoKillOnCompletion; return this; }
        public Tweener SetDelay(float d) { delay = d; return this; }
        public Tweener SetLoops(int count, LoopType type) { loops = count; loopType = type; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tweener Pause() { paused = true; return this; }

        public Tweener Restart(bool includeDelay = true, float changeDelayTo = -1)
        {
            if (killed || (killed = Dead)) return this;
            if (changeDelayTo >= 0) delay = changeDelayTo;
            delayed = includeDelay ? 0 : delay;
            elapsed = 0;
            paused = complete = false;
            if (!started) { Capture(); started = true; }
            Apply(0);
            return this;
        }

        internal void Step(float dt)
        {
            if (killed || (killed = Dead) || paused || complete) return;
            if (delayed < delay)
            {
                delayed += dt;
                if (delayed < delay) return;
                dt = delayed - delay;
            }
            if (!started) { Capture(); started = true; }
            elapsed += dt;
            if (loops > 0 && elapsed >= duration * loops)
            {
                Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
                complete = true;
                if (autoKill) killed = true;
                onComplete?.Invoke();
                return;
            }
            int loop = (int)(elapsed / duration);
            float t = elapsed / duration - loop;
            Apply(Evaluate(ease, loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - t : t));
        }

        void Apply(float e) { Set(e); onUpdate?.Invoke(); }

        // Robert Penner's easing equations, t in [0, 1].
        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuint: t -= 1; return t * t * t * t * t + 1;
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t);
                case Ease.InOutBack:
                    const float s = 1.70158f * 1.525f;
                    t *= 2;
                    if (t < 1) return 0.5f * (t * t * ((s + 1) * t - s));
                    t -= 2; return 0.5f * (t * t * ((s + 1) * t + s) + 2);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) * 0.5f : Bounce(2 * t - 1) * 0.5f + 0.5f;
                default: return -t * (t - 2);
            }
        }

        static float Bounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }
    }

    sealed class Tween<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T end;
        T start;

        internal Tween(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp) : base(duration)
        { this.getter = getter; this.setter = setter; this.end = end; this.lerp = lerp; }

        internal override void Capture() => start = getter();
        // 0 and 1 give the exact start and end values
        internal override void Set(float e) => setter(e == 1 ? end : e == 0 ? start : lerp(start, end, e));
    }

    public static class ShortcutExtensions
    {
        static Tweener On(UnityEngine.Object target, Tweener t) { t.target = target; return t; }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => On(target, DOTween.To(() => target.localScale, x => target.localScale = x, new Vector3(endValue, endValue, endValue), duration));

        /// <summary>
        /// DOTween's default rotate mode takes the shortest way round, but this stub blends the
        /// Euler angles straight from their 0 to 360 reading, so a turn from 350 to 10 degrees
        /// sweeps back through 340 degrees.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
            => On(target, DOTween.To(() => target.localRotation.eulerAngles, x => target.localRotation = Quaternion.Euler(x), endValue, duration));

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
            => On(target, DOTween.To(() => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration));

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => On(target, DOTween.To(() => target.color.a, x => { var c = target.color; c.a = x; target.color = c; }, endValue, duration));

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
            => On(target, DOTween.To(() => target.color, x => target.color = x, endValue, duration));
    }
}
