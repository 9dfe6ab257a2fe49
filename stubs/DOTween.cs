// Stand-in for DOTween (DG.Tweening): the tweens the game's scripts use, moved on the engine's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        internal float delay, duration, elapsed;
        internal TweenCallback onStart, onComplete;
        /// <summary>Called when the delay is over: reads the start value and returns the setter for 0 to 1.</summary>
        internal Func<Action<float>> begin;
        Action<float> apply;

        internal static Tweener Play(float duration, Func<Action<float>> begin)
        {
            var tween = new Tweener { duration = duration, begin = begin };
            running.Add(tween);
            return tween;
        }

        internal static void StepAll(float deltaTime)
        {
            foreach (var tween in running.ToList())
            {
                try
                {
                    if (tween.Step(deltaTime)) running.Remove(tween);
                }
                catch (Exception e)
                {
                    running.Remove(tween);
                    UnityEngine.Debug.LogException(e);
                }
            }
        }

        bool Step(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < delay) return false;
            if (apply == null)
            {
                apply = begin();
                onStart?.Invoke();
            }
            // Progress is linear here, unlike DOTween, whose default ease is OutQuad.
            float t = duration > 0f ? Math.Min(1f, (elapsed - delay) / duration) : 1f;
            apply(t);
            if (t < 1f) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T tween, float delay) where T : Tween { tween.delay = delay; return tween; }
        public static T OnStart<T>(this T tween, TweenCallback action) where T : Tween { tween.onStart = action; return tween; }
        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween { tween.onComplete = action; return tween; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            Tween.Play(duration, () => { var from = target.position; return t => target.position = Vector3.Lerp(from, endValue, t); });

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
            Tween.Play(duration, () => { var from = target.localScale.x; return t => target.localScale.x = from + (endValue - from) * t; });

        public static Tweener DOIntensity(this Light target, float endValue, float duration) =>
            Tween.Play(duration, () => { var from = target.intensity; return t => target.intensity = from + (endValue - from) * t; });

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Tween.Play(duration, () => { var from = target.color.a; return t => target.color.a = from + (endValue - from) * t; });
    }
}
