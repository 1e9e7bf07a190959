// This file stands in for the DOTween tweening library: tweens, their settings and their controls.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub has only Linear and OutQuad, while DOTween offers many more eases.
    /// </summary>
    public enum Ease { Linear, OutQuad }
    public enum PathType { CatmullRom }
    public enum PathMode { TopDown2D }
    public enum RotateMode { FastBeyond360 }

    public delegate void TweenCallback();

    public class Tween
    {
        internal readonly Object target;
        internal float duration, delay, delayed, elapsed;
        internal int loops = 1, loopsDone;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool active = true, playing = true;
        readonly System.Func<System.Action<float>> setup;
        System.Action<float> apply;

        internal Tween(Object target, float duration, System.Func<System.Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
        }

        // Start values are taken when the tween first applies, after its delay, as DOTween does.
        void Apply()
        {
            if (apply == null)
                apply = setup();
            float p = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
            apply(ease == Ease.Linear ? p : p * (2f - p));
        }

        internal void Update(float dt)
        {
            if (target == null)
            {
                active = false;
                return;
            }
            if (!active || !playing)
                return;
            if (delayed < delay)
            {
                delayed += dt;
                if (delayed < delay)
                    return;
                dt = delayed - delay;
            }
            elapsed += dt;
            if (elapsed >= duration && (loops < 0 || ++loopsDone < loops))
                elapsed = duration > 0 ? elapsed % duration : 0f;
            else if (elapsed >= duration)
            {
                Kill(true);
                return;
            }
            Apply();
        }

        public void Kill(bool complete)
        {
            if (!active)
                return;
            active = false;
            if (!complete || target == null)
                return;
            elapsed = duration;
            Apply();
            if (loops >= 0 && onComplete != null)
                onComplete();
        }

        public void Goto(float to, bool andPlay)
        {
            if (!active)
                return;
            delayed = delay;
            loopsDone = 0;
            elapsed = Mathf.Clamp(to, 0f, duration);
            Apply();
            playing = andPlay;
        }

        public bool IsPlaying()
        {
            return active && playing;
        }

        public float ElapsedPercentage()
        {
            // DOTween's ElapsedPercentage takes includeLoops, true by default, and then counts all
            // loops; this stub gives only the current loop's share.
            return duration > 0 ? elapsed / duration : 1f;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Object target, float duration, System.Func<System.Action<float>> setup)
            : base(target, duration, setup) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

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
    }
}
