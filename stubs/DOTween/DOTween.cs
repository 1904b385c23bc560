// Stand-in for DOTween (DG.Tweening): tweens driven by the engine loop; not DOTween's code.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc,
        OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce, Flash, InFlash,
        OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.afterUpdate += Tick;
            Engine.onReset += tweens.Clear;
        }

        /// <summary>
        /// All three settings are ignored in this stub; in DOTween, Init applies recycling, safe
        /// mode and log behaviour.
        /// </summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
        }

        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float s = 0f;
            return new Tween(setter.Target as Object, duration, () => s = getter(), f => setter(s + (endValue - s) * f));
        }

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        static void Tick(float dt, float unscaledDt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.Step(t.unscaled ? unscaledDt : dt);
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    public class Tween
    {
        internal Object target;
        internal float duration, pos;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal Action onComplete;
        internal bool autoKill = true, unscaled, playing = true, backwards, started, killed;
        internal Action init;
        internal Action<float> set;

        internal Tween(Object target, float duration, Action init, Action<float> set)
        {
            this.target = target;
            this.duration = duration;
            this.init = init;
            this.set = set;
            DOTween.Add(this);
        }

        internal bool AtEnd => loops > 0 && pos >= duration * loops;

        internal void Step(float dt)
        {
            if (target is Object o && o == null)
            {
                killed = true;
            }
            if (killed || !playing)
            {
                return;
            }
            if (!started)
            {
                started = true;
                init();
            }
            pos += backwards ? -dt : dt;
            if (backwards && pos <= 0f)
            {
                pos = 0f;
                playing = false;
            }
            else if (!backwards && AtEnd)
            {
                Complete();
                return;
            }
            Apply();
        }

        internal void Complete()
        {
            pos = duration * loops;
            playing = false;
            Apply();
            if (onComplete != null)
            {
                onComplete();
            }
            if (autoKill)
            {
                killed = true;
            }
        }

        internal void Apply()
        {
            int n = duration > 0f ? (int)(pos / duration) : 0;
            if (loops > 0 && n >= loops)
            {
                n = loops - 1;
            }
            float t = duration > 0f ? Mathf.Clamp01((pos - n * duration) / duration) : 1f;
            if (loopType == LoopType.Yoyo && n % 2 == 1)
            {
                t = 1f - t;
            }
            float e = Eval(ease, t);
            set(loopType == LoopType.Incremental ? e + n : e);
        }

        internal void Resume()
        {
            playing = !killed && (backwards ? pos > 0f : !AtEnd);
        }

        /// <summary>
        /// Flash is treated as Linear, and InFlash, OutFlash and InOutFlash as the matching Quad
        /// ease. DOTween's Flash eases instead flash back and forth a number of times.
        /// </summary>
        static float Eval(Ease ease, float t)
        {
            int e = (int)ease;
            if (e == 1 || e == 32)
            {
                return t;
            }
            if (e > 32 && e < 36)
            {
                e = e - 33 + 5;
            }
            else if (e < 2 || e > 31)
            {
                e = (int)Ease.OutQuad;
            }
            int family = (e - 2) / 3, kind = (e - 2) % 3;
            if (kind == 0)
            {
                return In(family, t);
            }
            if (kind == 1)
            {
                return 1f - In(family, 1f - t);
            }
            return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
        }

        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1f - MathF.Cos(t * MathF.PI / 2f);
                case 5: return t <= 0f ? 0f : MathF.Pow(2f, 10f * t - 10f);
                case 6: return 1f - MathF.Sqrt(MathF.Max(0f, 1f - t * t));
                case 7: return t <= 0f || t >= 1f ? t : -MathF.Pow(2f, 10f * t - 10f) * MathF.Sin((10f * t - 10.75f) * MathF.PI * 2f / 3f);
                case 8: return 2.70158f * t * t * t - 1.70158f * t * t;
                case 9: return 1f - OutBounce(1f - t);
                default: return MathF.Pow(t, family + 1);
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d)
            {
                return n * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }

    public static class ShortcutExtensions
    {
        static Tween Float(Object target, Func<float> get, Action<float> set, float end, float duration)
        {
            float s = 0f;
            return new Tween(target, duration, () => s = get(), f => set(s + (end - s) * f));
        }

        /// <summary>
        /// snapping is ignored here, as in the Y and Z versions; in DOTween it rounds the moved
        /// value to whole numbers.
        /// </summary>
        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);
        }

        public static Tween DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.z, z => { Vector3 p = target.localPosition; p.z = z; target.localPosition = p; }, endValue, duration);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 s = Vector3.zero;
            Vector3 end = new Vector3(endValue, endValue, endValue);
            return new Tween(target, duration, () => s = target.localScale, f => target.localScale = s + (end - s) * f);
        }

        // Fast: each Euler angle turns the short way (never a full turn).
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            // mode is ignored, so every mode turns as Fast does; in DOTween the other modes allow
            // turns past 360 degrees or add the rotation on an axis.
            Vector3 s = Vector3.zero, c = Vector3.zero;
            return new Tween(target, duration, () =>
            {
                s = target.localEulerAngles;
                c = endValue - s;
                c = new Vector3(Short(c.x), Short(c.y), Short(c.z));
            }, f => target.localRotation = Quaternion.Euler(s + c * f));
        }

        static float Short(float a)
        {
            a %= 360f;
            return a > 180f ? a - 360f : a < -180f ? a + 360f : a;
        }

        public static Tween DOColor(this Material target, Color endValue, float duration)
        {
            Color s = endValue;
            return new Tween(target, duration, () => s = target.color, f => target.color = new Color(
                s.r + (endValue.r - s.r) * f, s.g + (endValue.g - s.g) * f, s.b + (endValue.b - s.b) * f, s.a + (endValue.a - s.a) * f));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tween SetEase(this Tween t, Ease ease)
        {
            t.ease = ease;
            return t;
        }

        public static Tween SetLoops(this Tween t, int loops, LoopType loopType)
        {
            t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static Tween OnComplete(this Tween t, Action action)
        {
            t.onComplete = action;
            return t;
        }

        public static Tween SetAutoKill(this Tween t, bool autoKillOnCompletion)
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static Tween SetUpdate(this Tween t, bool isIndependentUpdate)
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        // Linked to a GameObject: killed when it is destroyed.
        public static Tween SetLink(this Tween t, GameObject gameObject)
        {
            t.target = gameObject;
            return t;
        }
    }

    // A null or killed tween is ignored, as DOTween does.
    public static class TweenExtensions
    {
        public static Tween Pause(this Tween t)
        {
            if (t != null)
            {
                t.playing = false;
            }
            return t;
        }

        public static Tween Play(this Tween t)
        {
            if (t != null)
            {
                t.Resume();
            }
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            if (t != null)
            {
                t.backwards = false;
                t.Resume();
            }
        }

        public static void PlayBackwards(this Tween t)
        {
            if (t != null)
            {
                t.backwards = true;
                t.Resume();
            }
        }

        /// <summary>
        /// includeDelay has no effect because this stub has no delays; in DOTween it chooses
        /// whether the delay is rewound too.
        /// </summary>
        public static void Rewind(this Tween t, bool includeDelay)
        {
            if (t == null || t.killed)
            {
                return;
            }
            t.pos = 0f;
            t.playing = t.backwards = false;
            if (t.started)
            {
                t.Apply();
            }
        }

        /// <summary>
        /// complete is ignored, so the tween stops where it is; in DOTween, true first jumps the
        /// tween to its end and completes it.
        /// </summary>
        public static void Kill(this Tween t, bool complete)
        {
            if (t != null)
            {
                t.killed = true;
            }
        }
    }
}
