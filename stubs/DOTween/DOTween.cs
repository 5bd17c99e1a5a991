// Small working replacement of DOTween, not DOTween itself: linear tweens of Vector3 values, loops,
// relative ends and sequences, advanced by a behaviour of its own once a frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast }

    public static class DOTween
    {
        static readonly List<Tween> playing = new List<Tween>();
        static GameObject runner;

        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
            // The three settings are ignored here, where DOTween applies them. The call only makes
            // sure the runner exists.
            Play(null);
        }

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            var tweener = new Tweener(getter, setter, endValue, duration);
            Play(tweener);
            return tweener;
        }

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            Play(sequence);
            return sequence;
        }

        // The runner is made anew when the host's scene was reset.
        static void Play(Tween tween)
        {
            // A runner that is gone or inactive, as after Host.Reset, is replaced, and every tween
            // listed so far is dropped with it.
            if (runner == null || !runner.activeInHierarchy)
            {
                playing.Clear();
                runner = new GameObject("Tweens");
                runner.AddComponent<TweenRunner>();
            }
            if (tween != null)
                playing.Add(tween);
        }

        internal static void Stop(Tween tween)
        {
            playing.Remove(tween);
        }

        internal static void Advance()
        {
            foreach (var tween in playing.ToList())
            {
                if (!tween.killed)
                {
                    tween.elapsed += Time.deltaTime;
                    tween.Goto(tween.elapsed);
                }
                if (tween.killed || tween.elapsed >= tween.FullDuration)
                    playing.Remove(tween);
            }
        }
    }

    public class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            DOTween.Advance();
        }
    }

    public class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool killed;
        internal bool begun;
        internal float elapsed;

        /// <summary>
        /// With its loops; -1 loops never end.
        /// </summary>
        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        /// <summary>
        /// Sets the values to those at the time given; the first call reads the start values.
        /// </summary>
        internal void Goto(float time)
        {
            if (!begun)
            {
                begun = true;
                Begin();
            }
            int cycle = duration > 0 ? (int)(time / duration) : 0;
            float local = time - cycle * duration;
            if (loops >= 0 && cycle >= loops)
            {
                cycle = loops - 1;
                local = duration;
            }
            float progress = duration > 0 ? local / duration : 1f;
            Evaluate(loopType == LoopType.Yoyo && cycle % 2 == 1 ? 1 - progress : progress);
        }

        internal virtual void Begin()
        {
        }

        internal virtual void Evaluate(float progress)
        {
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        Vector3 start;
        Vector3 end;
        internal bool relative;
        internal bool shortestAngles;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
        }

        internal override void Begin()
        {
            start = getter();
            if (relative)
                end = start + end;
            if (shortestAngles)
                end = start + new Vector3(Turn(start.x, end.x), Turn(start.y, end.y), Turn(start.z, end.z));
        }

        internal override void Evaluate(float progress)
        {
            // Progress maps straight onto the value, so every tween here is linear. DOTween eases
            // by default, with OutQuad.
            setter(start + (end - start) * progress);
        }

        // The shortest turn, in degrees from -180 to 180, from one angle to another.
        static float Turn(float from, float to)
        {
            return ((to - from) % 360 + 540) % 360 - 180;
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> steps = new List<(float, Tween)>();
        float lastAppendedAt;

        internal Sequence()
        {
        }

        public Sequence Append(Tween tween)
        {
            lastAppendedAt = duration;
            return Insert(duration, tween);
        }

        public Sequence Join(Tween tween)
        {
            return Insert(lastAppendedAt, tween);
        }

        public Sequence Insert(float atPosition, Tween tween)
        {
            DOTween.Stop(tween);
            steps.Add((atPosition, tween));
            duration = Math.Max(duration, atPosition + tween.FullDuration);
            return this;
        }

        public float Duration(bool includeLoops = true)
        {
            return includeLoops ? FullDuration : duration;
        }

        // A step begins, reading its start values, when the sequence first reaches it.
        internal override void Evaluate(float progress)
        {
            float time = progress * duration;
            foreach (var (at, tween) in steps)
                if (tween.begun || time >= at)
                    tween.Goto(Math.Clamp(time - at, 0, tween.FullDuration));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }

        /// <summary>
        /// The end becomes the start plus the value given.
        /// </summary>
        public static T SetRelative<T>(this T tween) where T : Tweener
        {
            tween.relative = true;
            return tween;
        }

        /// <summary>
        /// Stops the tween where it stands; a tween never made does nothing.
        /// </summary>
        public static void Kill(this Tween tween)
        {
            if (tween != null)
                tween.killed = true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return ToFloat(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return ToFloat(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Tweener tweener = DOTween.To(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
            tweener.shortestAngles = mode == RotateMode.Fast;
            return tweener;
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return ToFloat(() => target.localScale.x, x => target.localScale = new Vector3(x, target.localScale.y, target.localScale.z), endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return ToFloat(() => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return ToFloat(() => target.fillAmount, f => target.fillAmount = f, endValue, duration);
        }

        static Tweener ToFloat(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return DOTween.To(() => new Vector3(getter(), 0, 0), v => setter(v.x), new Vector3(endValue, 0, 0), duration);
        }
    }
}
