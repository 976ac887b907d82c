// Заглушка (stand-in) DOTween: настоящие твины, которые двигают значение кадр за кадром за своё время.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        InOutSine
    }

    public enum LoopType
    {
        Yoyo
    }

    public sealed class Tween
    {
        internal readonly object target;
        internal bool finished;
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;
        int loops = 1;
        bool yoyo;
        Func<float, float> ease = t => t * (2 - t); // по умолчанию, как в DOTween, OutQuad

        internal Tween(object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            Engine.tweens.Add(this);
        }

        public Tween SetEase(Ease ease)
        {
            // Every Ease value gives the in-out sine curve here, whereas DOTween uses the curve of
            // the ease that is passed.
            this.ease = t => -(MathF.Cos(MathF.PI * t) - 1) / 2;
            return this;
        }

        public Tween SetLoops(int loops, LoopType loopType)
        {
            // A loops value of -1 ends the tween on its first step here, because progress is
            // capped at -1; DOTween treats -1 as looping forever.
            this.loops = loops;
            yoyo = loopType == LoopType.Yoyo;
            return this;
        }

        internal void Step()
        {
            if (finished)
            {
                return;
            }
            elapsed += Time.deltaTime;
            float progress = duration > 0 ? Math.Min(elapsed / duration, loops) : loops;
            int loop = Math.Min((int)progress, loops - 1);
            float t = progress - loop;
            apply(ease(yoyo && loop % 2 == 1 ? 1 - t : t));
            finished = progress >= loops;
        }
    }

    public static class DOTween
    {
        public static int Kill(object target)
        {
            int killed = 0;
            foreach (var tween in Engine.tweens)
            {
                if (!tween.finished && tween.target == target)
                {
                    tween.finished = true;
                    killed++;
                }
            }
            return killed;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform transform, Vector3 endValue, float duration)
        {
            var from = transform.position;
            return new Tween(transform, duration, t => transform.position = Vector3.Lerp(from, endValue, t));
        }

        public static Tween DORotate(this Transform transform, Vector3 endValue, float duration)
        {
            Quaternion from = transform.rotation, to = Quaternion.Euler(endValue);
            return new Tween(transform, duration, t => transform.rotation = Quaternion.Slerp(from, to, t));
        }

        public static Tween DOLocalRotate(this Transform transform, Vector3 endValue, float duration)
        {
            Quaternion from = transform.localRotation, to = Quaternion.Euler(endValue);
            return new Tween(transform, duration, t => transform.localRotation = Quaternion.Slerp(from, to, t));
        }

        public static Tween DOFade(this Graphic graphic, float endValue, float duration)
        {
            float from = graphic.color.a;
            return new Tween(graphic, duration, t => graphic.color.a = from + (endValue - from) * t);
        }

        public static Tween DOFade(this CanvasGroup group, float endValue, float duration)
        {
            float from = group.alpha;
            return new Tween(group, duration, t => group.alpha = from + (endValue - from) * t);
        }

        public static Tween DOColor(this Graphic graphic, Color endValue, float duration)
        {
            var from = graphic.color;
            return new Tween(graphic, duration, t => graphic.color = Color.Lerp(from, endValue, t));
        }

        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }
    }
}
