// Stand-in for the DOTween tween library (DG.Tweening): a small working replacement with only the
// tweens the game uses. Each frame a tween moves its value along its ease curve from where it stood
// at the start; at the end it sets the end value and calls OnComplete once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, OutElastic }

    public delegate void TweenCallback();

    public class Tween
    {
        internal Component target;
        internal float duration;
        internal double elapsed;
        internal Ease ease = Ease.OutQuad;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal void Complete(bool withCallbacks)
        {
            DOTween.tweens.Remove(this);
            apply(1);
            if (withCallbacks)
                onComplete?.Invoke();
        }

        internal float Curve(float t) => ease == Ease.OutElastic
            ? (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1)
            : 1 - (1 - t) * (1 - t);
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tween Add(Component target, float duration, Action<float> apply)
        {
            var tween = new Tween { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static void Step()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tweens.Contains(tween))
                    continue;
                if (tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                if (tween.elapsed + 1e-6 >= tween.duration)
                    tween.Complete(true);
                else
                    tween.apply(tween.Curve((float)(tween.elapsed / tween.duration)));
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            float start = target.color.a;
            return DOTween.Add(target, duration, k => target.color = new Color(target.color.r, target.color.g, target.color.b, Mathf.LerpUnclamped(start, endValue, k)));
        }

        public static Tween DOPivot(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 start = target.pivot;
            return DOTween.Add(target, duration, k => target.pivot = new Vector2(Mathf.LerpUnclamped(start.x, endValue.x, k), Mathf.LerpUnclamped(start.y, endValue.y, k)));
        }

        // Jumps the target's running tweens to their end; returns how many it completed.
        public static int DOComplete(this Component target, bool withCallbacks)
        {
            // withCallbacks must always be passed here, unlike DOTween, where it defaults to
            // false.
            Tween[] running = DOTween.tweens.Where(tween => tween.target == target).ToArray();
            foreach (Tween tween in running)
                tween.Complete(withCallbacks);
            return running.Length;
        }
    }
}
