// Stand-in for DOTween (namespace DG.Tweening): the shortcut tweens the scripts start, with ease,
// loops, delay and OnComplete. Tweens move their targets every frame on unscaled time; DOKill,
// DOPause and DOPlay act on every tween of their target.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }

    public delegate void TweenCallback();

    public class Tween
    {
        internal readonly object target;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float delay, elapsed;
        int loops = 1;
        LoopType loopType;
        Ease ease;
        TweenCallback onComplete;
        internal bool killed, paused;

        internal Tween(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops; this.loopType = loopType; return this; }
        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        float Eased(float p)
        {
            if (ease == Ease.InQuad)
                return p * p;
            if (ease == Ease.OutBounce)
            {
                if (p < 1 / 2.75f) return 7.5625f * p * p;
                if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
                if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
                p -= 2.625f / 2.75f;
                return 7.5625f * p * p + 0.984375f;
            }
            return p;
        }

        internal void Update(float dt)
        {
            if (killed || paused)
                return;
            if (target is UnityEngine.Object o && o == null)
            {
                killed = true;
                return;
            }
            elapsed += dt;
            float t = elapsed - delay;
            if (t < 0)
                return;
            if (apply == null)
                apply = begin();
            if (loops >= 0 && t >= duration * loops)
            {
                bool back = loopType == LoopType.Yoyo && (loops - 1) % 2 == 1;
                apply(back ? 0 : 1);
                killed = true;
                if (onComplete != null)
                    onComplete();
                return;
            }
            int cycle = (int)(t / duration);
            float p = (t - cycle * duration) / duration;
            apply(loopType == LoopType.Yoyo && cycle % 2 == 1 ? Eased(1 - p) : Eased(p));
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tween To(object target, float duration, Func<Action<float>> begin)
        {
            var tween = new Tween(target, duration, begin);
            tweens.Add(tween);
            return tween;
        }

        internal static void Update(float dt)
        {
            foreach (Tween tween in tweens.ToArray())
                tween.Update(dt);
            tweens.RemoveAll(t => t.killed);
        }

        internal static void Each(object target, Action<Tween> action)
        {
            foreach (Tween tween in tweens.Where(t => t.target == target).ToList())
                action(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMoveY(this Transform t, float y, float duration)
        {
            return DOTween.To(t, duration, () =>
            {
                float from = t.position.y;
                return p => { Vector3 v = t.position; v.y = Mathf.LerpUnclamped(from, y, p); t.position = v; };
            });
        }

        public static Tween DOLocalMoveY(this Transform t, float y, float duration)
        {
            return DOTween.To(t, duration, () =>
            {
                float from = t.localPosition.y;
                return p => { Vector3 v = t.localPosition; v.y = Mathf.LerpUnclamped(from, y, p); t.localPosition = v; };
            });
        }

        public static Tween DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.To(t, duration, () =>
            {
                float from = Mathf.Repeat(t.rotation.eulerAngles.z, 360), to = endValue.z;
                if (mode == RotateMode.Fast)
                    to = from + Mathf.Repeat(to - from + 180, 360) - 180;
                return p => t.rotation = Quaternion.Euler(0, 0, Mathf.LerpUnclamped(from, to, p));
            });
        }

        public static Tween DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To(t, duration, () =>
            {
                Vector3 from = t.localScale;
                return p => t.localScale = Vector3.Lerp(from, endValue, p);
            });
        }

        public static Tween DOAnchorPosX(this RectTransform t, float x, float duration)
        {
            return DOTween.To(t, duration, () =>
            {
                float from = t.anchoredPosition.x;
                return p => t.anchoredPosition = new Vector2(Mathf.LerpUnclamped(from, x, p), t.anchoredPosition.y);
            });
        }

        public static Tween DOFade(this Graphic g, float alpha, float duration)
        {
            return DOTween.To(g, duration, () =>
            {
                float from = g.color.a;
                return p => { Color c = g.color; c.a = Mathf.LerpUnclamped(from, alpha, p); g.color = c; };
            });
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            int count = 0;
            DOTween.Each(target, t => { t.killed = true; count++; });
            return count;
        }

        public static void DOPause(this Component target) { DOTween.Each(target, t => t.paused = true); }
        public static void DOPlay(this Component target) { DOTween.Each(target, t => t.paused = false); }
    }
}
