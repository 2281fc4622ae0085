// Stand-in for DOTween (DG.Tweening): tweens of UI and transform values that a hidden runner
// advances each frame with Time.deltaTime, reaching the end value at their duration.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        OutExpo,
    }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal bool done;
        float duration;
        float elapsed;
        Ease ease = Ease.OutQuad;
        Action<float> apply;
        Action onComplete;

        internal Tween(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            TweenRunner.Get().tweens.Add(this);
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        internal void Advance(float deltaTime)
        {
            if (target == null)
            {
                done = true;
                return;
            }
            elapsed += deltaTime;
            // A small tolerance so that frames adding up to the duration end the tween.
            if (elapsed >= duration - 0.0001f)
            {
                done = true;
                apply(1f);
                if (onComplete != null)
                {
                    onComplete();
                }
                return;
            }
            float t = elapsed / duration;
            switch (ease)
            {
                case Ease.OutQuad:
                    t = 1f - (1f - t) * (1f - t);
                    break;
                case Ease.OutExpo:
                    t = 1f - (float)Math.Pow(2, -10 * t);
                    break;
            }
            apply(t);
        }

        internal static float Lerp(float from, float to, float t)
        {
            return t == 1f ? to : from + (to - from) * t;
        }

        internal static Vector3 Lerp(Vector3 from, Vector3 to, float t)
        {
            return new Vector3(Lerp(from.x, to.x, t), Lerp(from.y, to.y, t), Lerp(from.z, to.z, t));
        }
    }

    /// <summary>
    /// The hidden object that steps the tweens; made again when the engine has destroyed it.
    /// </summary>
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        internal List<Tween> tweens = new List<Tween>();

        internal static TweenRunner Get()
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            return runner;
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.done)
                {
                    tween.Advance(Time.deltaTime);
                }
            }
            tweens.RemoveAll(t => t.done);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFillAmount(this Image target, float endValue, float duration)
        {
            float start = target.fillAmount;
            return new Tween(target, duration, t => target.fillAmount = Tween.Lerp(start, endValue, t));
        }

        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            float start = target.color.a;
            return new Tween(target, duration, t =>
            {
                Color color = target.color;
                color.a = Tween.Lerp(start, endValue, t);
                target.color = color;
            });
        }

        /// <summary>
        /// Each Euler axis is lerped on its own, so a turn from 350 to 10 degrees sweeps back
        /// through 180; DOTween's default RotateMode.Fast takes the shorter way.
        /// </summary>
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.eulerAngles;
            return new Tween(target, duration, t => target.eulerAngles = Tween.Lerp(start, endValue, t));
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            return new Tween(target, duration, t => target.localPosition = Tween.Lerp(start, endValue, t));
        }

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector3 start = target.anchoredPosition;
            return new Tween(target, duration, t => target.anchoredPosition = Tween.Lerp(start, endValue, t));
        }

        /// <summary>
        /// There is no complete flag here, unlike DOTween's DOKill(bool complete = false), so
        /// killed tweens never jump to their end value; as in DOTween's default, their OnComplete
        /// callbacks are skipped.
        /// </summary>
        public static int DOKill(this Component target)
        {
            List<Tween> tweens = TweenRunner.Get().tweens;
            int killed = 0;
            foreach (Tween tween in tweens)
            {
                if (!tween.done && ReferenceEquals(tween.target, target))
                {
                    tween.done = true;
                    killed++;
                }
            }
            return killed;
        }
    }
}
