// Replacement for the DOTween library (DG.Tweening): real tweens, advanced each frame by one runner
// object, with the members that the scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T value);

    public delegate void TweenCallback();

    /// <summary>
    /// Only Linear and OutQuad exist here; DOTween's Ease has many more curves.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal float duration, delay, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onUpdate, onStepComplete, onComplete;
        internal bool autoKill = true, alive = true, started, complete, nested;

        internal Tween() => DOTween.Runner.tweens.Add(this);

        public bool IsPlaying() => alive && !complete;
        /// <summary>
        /// Kill takes no argument here; in DOTween, Kill(true) completes the tween before killing
        /// it.
        /// </summary>
        public void Kill() => alive = false;

        internal virtual void Begin() { }
        internal virtual void Apply(float progress) { }

        internal float Eased(float p) => ease == Ease.Linear ? p : 1 - (1 - p) * (1 - p);

        internal void Step(float dt)
        {
            if (!alive || complete) return;
            delay -= dt;
            if (delay > 0) return;
            elapsed -= delay;
            delay = 0;
            if (!started)
            {
                started = true;
                Begin();
            }
            while (alive)
            {
                float p = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
                Apply(Eased(loopType == LoopType.Yoyo && loopsDone % 2 == 1 ? 1 - p : p));
                onUpdate?.Invoke();
                if (p < 1) return;
                elapsed -= duration;
                loopsDone++;
                onStepComplete?.Invoke();
                if (loops >= 0 && loopsDone >= loops)
                {
                    complete = true;
                    onComplete?.Invoke();
                    if (autoKill) alive = false;
                    return;
                }
                if (duration <= 0) return;
            }
        }
    }

    public class Tweener : Tween
    {
        Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener(float duration, Func<Action<float>> setup)
        {
            this.duration = duration;
            this.setup = setup;
        }

        internal override void Begin() => apply = setup();
        internal override void Apply(float progress) => apply(progress);
    }

    public class Sequence : Tween
    {
        List<Tween> parts = new List<Tween>();

        internal Sequence() => ease = Ease.Linear;

        public Sequence Append(Tween t)
        {
            t.nested = true;
            parts.Add(t);
            duration += t.duration;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            var t = new Tweener(0, () => p => { });
            t.onComplete = callback;
            return Append(t);
        }

        internal override void Apply(float progress)
        {
            float time = progress * duration;
            foreach (Tween t in parts)
            {
                if (t.complete) time -= t.duration;
                else if (time >= 0)
                {
                    t.Step(Math.Min(time, t.duration) - t.elapsed);
                    time -= t.duration;
                }
            }
        }
    }

    public static class DOTween
    {
        static TweenRunner runner;

        internal static TweenRunner Runner
        {
            get
            {
                if (runner == null) runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
                return runner;
            }
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new Tweener(duration, () =>
            {
                float from = getter();
                return p => setter(from + (endValue - from) * p);
            });

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            new Tweener(duration, () =>
            {
                int from = getter();
                return p => setter((int)Math.Round(from + (endValue - from) * p));
            });

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) =>
            To(() => startValue, setter, endValue, duration);

        public static Sequence Sequence() => new Sequence();
    }

    public class TweenRunner : MonoBehaviour
    {
        internal List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                try
                {
                    if (!t.nested) t.Step(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Frame.Report(e);
                }
            }
            tweens.RemoveAll(t => !t.alive || t.complete || t.nested);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween { t.autoKill = autoKill; return t; }
        /// <summary>
        /// The argument is ignored here; in DOTween, true makes the tween run on unscaled time,
        /// unaffected by Time.timeScale.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => t;
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Move(Transform target, float duration, Func<Vector3, Vector3> end, bool local = true) =>
            new Tweener(duration, () =>
            {
                Vector3 from = local ? target.localPosition : target.position, to = end(from);
                return p =>
                {
                    if (local) target.localPosition = Vector3.LerpUnclamped(from, to, p);
                    else target.position = Vector3.LerpUnclamped(from, to, p);
                };
            });

        /// <summary>
        /// snapping is ignored here; in DOTween, true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Move(target, duration, from => endValue);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            Move(target, duration, from => new Vector3(endValue, from.y, from.z));

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            Move(target, duration, from => new Vector3(endValue, from.y, from.z), false);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            Move(target, duration, from => endValue, false);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = Vector3.LerpUnclamped(from, endValue, p);
            });

        /// <summary>Moves along the points in equal time per leg, from where the target stands.</summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration) =>
            new Tweener(duration, () =>
            {
                var points = new List<Vector3> { target.localPosition };
                points.AddRange(path);
                return p =>
                {
                    float f = p * (points.Count - 1);
                    int i = Math.Min((int)f, points.Count - 2);
                    target.localPosition = Vector3.LerpUnclamped(points[i], points[i + 1], f - i);
                };
            });

        public static Tweener DOColor(this Image target, Color endValue, float duration) =>
            new Tweener(duration, () =>
            {
                Color from = target.color;
                return p => target.color = Color.LerpUnclamped(from, endValue, p);
            });

        public static Tweener DOVector(this Material target, Vector4 endValue, string property, float duration) =>
            new Tweener(duration, () =>
            {
                Vector4 from = target.GetVector(property);
                return p => target.SetVector(property, Vector4.LerpUnclamped(from, endValue, p));
            });
    }
}
