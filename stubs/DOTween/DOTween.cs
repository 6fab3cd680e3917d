/*
 * A small working replacement for the DOTween library (not served by any registry here): tweens
 * and sequences that a host advances with DOTween.ManualUpdate each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear }

    public enum RotateMode { LocalAxisAdd }

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal int loops = 1;

        /// <summary>Shows the tween as it stands at this time within one loop.</summary>
        internal abstract void Goto(float time);

        /// <summary>Moves the tween on; false once its last loop has ended.</summary>
        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            while (elapsed >= duration && (loops < 0 || loops > 1) && duration > 0)
            {
                Goto(duration);
                elapsed -= duration;
                if (loops > 0) loops--;
            }
            Goto(Math.Min(elapsed, duration));
            return elapsed < duration;
        }
    }

    public class Tweener : Tween
    {
        readonly Action<float> apply;

        internal Tweener(float duration, Action<float> apply)
        {
            this.duration = duration;
            this.apply = apply;
        }

        internal override void Goto(float time) => apply(duration > 0 ? time / duration : 1);
    }

    public class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();

        public Sequence Append(Tween tween)
        {
            DOTween.live.Remove(tween);
            tweens.Add(tween);
            duration += tween.duration;
            return this;
        }

        internal override void Goto(float time)
        {
            float start = 0;
            foreach (var tween in tweens)
            {
                if (time >= start) tween.Goto(Math.Min(time - start, tween.duration));
                start += tween.duration;
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> live = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            live.Add(tween);
            return tween;
        }

        public static Sequence Sequence() => Add(new Sequence());

        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var tween in live.ToArray())
            {
                if (!tween.Advance(deltaTime)) live.Remove(tween);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Linear is the only ease here: every tween keeps an even pace.</summary>
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween => tween;

        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.loops = loops;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Over duration, adds endValue to the rotation that the object had when the tween began.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3? start = null;
            return DOTween.Add(new Tweener(duration, progress =>
            {
                start ??= target.rotation.eulerAngles;
                target.rotation = Quaternion.Euler(start.Value + endValue * progress);
            }));
        }
    }
}
