// Small working replacement for the DOTween library, which cannot be had here: only the calls the
// game's scripts make. A tween moves its value from start to end frame by frame as Engine steps it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, Linear, OutBack, OutQuint }

    public enum LoopType { Restart, Yoyo, Incremental }

    public delegate void TweenCallback();

    public class Tween
    {
        internal Component target;
        internal float[] from, to;
        internal Action<float[]> apply;
        internal float duration, elapsed;
        internal TweenCallback onKill;
        int loops = 1;
        LoopType loopType;
        Ease ease = Ease.OutQuad;

        public Tween SetEase(Ease e)
        {
            ease = e;
            return this;
        }

        /// <summary>
        /// A count of -1, which DOTween takes as looping forever, makes elapsed &gt;= duration *
        /// loops true at the first Step here, so the tween ends at once.
        /// </summary>
        public Tween SetLoops(int count, LoopType type)
        {
            loops = count;
            loopType = type;
            return this;
        }

        public Tween OnKill(TweenCallback action)
        {
            onKill = action;
            return this;
        }

        float Eased(float t)
        {
            switch(ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBack: return 1 + 2.70158f * (t - 1) * (t - 1) * (t - 1) + 1.70158f * (t - 1) * (t - 1);
                case Ease.OutQuint: return 1 - (float)Math.Pow(1 - t, 5);
                default: return t * (2 - t);
            }
        }

        internal void Step(float dt)
        {
            elapsed += dt;
            bool done = elapsed >= duration * loops;
            int loop = done ? loops - 1 : (int)(elapsed / duration);
            float t = done ? 1 : Eased(elapsed / duration - loop);
            float[] value = new float[from.Length];
            for(int i = 0; i < value.Length; i++)
            {
                // Yoyo runs the odd loops backwards; Incremental starts each loop where the last ended.
                float a = from[i], b = to[i];
                if(loopType == LoopType.Yoyo && loop % 2 == 1)
                    (a, b) = (b, a);
                else if(loopType == LoopType.Incremental)
                {
                    a += loop * (to[i] - from[i]);
                    b += loop * (to[i] - from[i]);
                }
                value[i] = a + (b - a) * t;
            }
            apply(value);
            if(done)
                DOTween.Kill(this);
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        internal static void Step(float dt)
        {
            foreach(Tween t in tweens.ToList())
                if(tweens.Contains(t))
                    t.Step(dt);
        }

        // OnKill runs whether the tween ended or was killed.
        internal static void Kill(Tween t)
        {
            if(tweens.Remove(t))
                t.onKill?.Invoke();
        }

        internal static Tween To(Component target, float[] from, float[] to, float duration, Action<float[]> apply)
        {
            Tween t = new Tween { target = target, from = from, to = to, duration = duration, apply = apply };
            tweens.Add(t);
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this Graphic g, float alpha, float duration) =>
            DOTween.To(g, new[] { g.color.a }, new[] { alpha }, duration, v => g.color = new Color(g.color.r, g.color.g, g.color.b, v[0]));

        public static Tween DOColor(this Graphic g, Color c, float duration) =>
            DOTween.To(g, new[] { g.color.r, g.color.g, g.color.b, g.color.a }, new[] { c.r, c.g, c.b, c.a }, duration, v => g.color = new Color(v[0], v[1], v[2], v[3]));

        public static Tween DOMove(this Transform t, Vector3 to, float duration) =>
            DOTween.To(t, Floats(t.position), Floats(to), duration, v => t.position = new Vector3(v[0], v[1], v[2]));

        public static Tween DOMoveX(this Transform t, float x, float duration) =>
            DOTween.To(t, new[] { t.position.x }, new[] { x }, duration, v => t.position = new Vector3(v[0], t.position.y, t.position.z));

        public static Tween DOMoveY(this Transform t, float y, float duration) =>
            DOTween.To(t, new[] { t.position.y }, new[] { y }, duration, v => t.position = new Vector3(t.position.x, v[0], t.position.z));

        public static Tween DOScale(this Transform t, Vector3 to, float duration) =>
            DOTween.To(t, Floats(t.localScale), Floats(to), duration, v => t.localScale = new Vector3(v[0], v[1], v[2]));

        public static Tween DOScaleZ(this Transform t, float z, float duration) =>
            DOTween.To(t, new[] { t.localScale.z }, new[] { z }, duration, v => t.localScale = new Vector3(t.localScale.x, t.localScale.y, v[0]));

        /// <summary>
        /// Each angle moves in a straight line from its current value to the target, so 350 to 10
        /// turns back through 180; DOTween's default rotate mode takes the shortest way.
        /// </summary>
        public static Tween DORotate(this Transform t, Vector3 to, float duration) =>
            DOTween.To(t, Floats(t.eulerAngles), Floats(to), duration, v => t.eulerAngles = new Vector3(v[0], v[1], v[2]));

        // Kills the target's tweens where they stand; their OnKill runs.
        public static void DOKill(this Component target)
        {
            foreach(Tween t in DOTween.tweens.Where(t => t.target == target).ToList())
                DOTween.Kill(t);
        }

        static float[] Floats(Vector3 v) => new[] { v.x, v.y, v.z };
    }
}
