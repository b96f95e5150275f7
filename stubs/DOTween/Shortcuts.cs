// Stand-in for DOTween's shortcut extensions (DG.Tweening, not available here): the ones the game
// calls on transforms, UI, renderers and materials. Each reads its start value when it starts.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static Tweener To(object target, float duration, Func<float> get, Action<float> set, float to)
        {
            // A float tween never sets _distance, so with SetSpeedBased it gets a duration of 0
            // and jumps straight to its end. DOTween instead takes the value's change divided by
            // the speed as the duration.
            return new Tweener(target, duration, t => { float from = get(); return e => set(from + (to - from) * e); });
        }

        private static Tweener To(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 to)
        {
            return new Tweener(target, duration, t =>
            {
                var from = get();
                t._distance = Vector3.Distance(from, to);
                return e => set(Vector3.LerpUnclamped(from, to, e));
            });
        }

        private static Tweener To(object target, float duration, Func<Color> get, Action<Color> set, Color to)
        {
            return new Tweener(target, duration, t =>
            {
                var a = get();
                return e => set(new Color(a.r + (to.r - a.r) * e, a.g + (to.g - a.g) * e, a.b + (to.b - a.b) * e, a.a + (to.a - a.a) * e));
            });
        }

        /// <summary>Euler angles, each the short way round.</summary>
        private static Tweener Euler(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 to)
        {
            return new Tweener(target, duration, t =>
            {
                var from = get();
                var d = to - from;
                d = new Vector3(Wrap(d.x), Wrap(d.y), Wrap(d.z));
                return e => set(from + d * e);
            });
        }

        private static float Wrap(float a) { a %= 360; return a > 180 ? a - 360 : a < -180 ? a + 360 : a; }

        private static Color Alpha(Color c, float a) { c.a = a; return c; }

        public static Tweener DOMove(this Transform t, Vector3 to, float duration) { return To(t, duration, () => t.position, v => t.position = v, to); }
        public static Tweener DOMoveX(this Transform t, float to, float duration) { return To(t, duration, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), to); }
        public static Tweener DOMoveY(this Transform t, float to, float duration) { return To(t, duration, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), to); }
        public static Tweener DOLocalMove(this Transform t, Vector3 to, float duration, bool snapping = false)
        {
            return To(t, duration, () => t.localPosition, v => t.localPosition = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v, to);
        }
        public static Tweener DOLocalMoveX(this Transform t, float to, float duration) { return To(t, duration, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), to); }
        public static Tweener DOScale(this Transform t, Vector3 to, float duration) { return To(t, duration, () => t.localScale, v => t.localScale = v, to); }
        public static Tweener DOScale(this Transform t, float to, float duration) { return t.DOScale(new Vector3(to, to, to), duration); }
        public static Tweener DOScaleY(this Transform t, float to, float duration) { return To(t, duration, () => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), to); }
        public static Tweener DOAnchorPosY(this RectTransform t, float to, float duration) { return To(t, duration, () => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y), to); }

        /// <summary>Fast: the angles the short way round; LocalAxisAdd: the angles added about the start's own axes.</summary>
        public static Tweener DORotate(this Transform t, Vector3 to, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.Fast) return Euler(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, to);
            return new Tweener(t, duration, tw => { var from = t.rotation; return e => t.rotation = from * Quaternion.Euler(to * e); });
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 to, float duration) { return Euler(t, duration, () => t.localEulerAngles, v => t.localEulerAngles = v, to); }

        /// <summary>Along a Catmull-Rom curve from the current local position through the points,
        /// each stretch taking time by its length.</summary>
        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType)
        {
            return new Tweener(t, duration, tw =>
            {
                var p = new List<Vector3> { t.localPosition };
                p.AddRange(path);
                int n = p.Count - 1;
                var at = new float[n + 1];
                for (int i = 1; i <= n; i++) at[i] = at[i - 1] + Vector3.Distance(p[i - 1], p[i]);
                return e =>
                {
                    if (n == 0) return;
                    float s = e * at[n];
                    int i = 1;
                    while (i < n && at[i] < s) i++;
                    float u = at[i] > at[i - 1] ? (s - at[i - 1]) / (at[i] - at[i - 1]) : 1;
                    Vector3 p0 = p[Math.Max(i - 2, 0)], p1 = p[i - 1], p2 = p[i], p3 = p[Math.Min(i + 1, n)];
                    t.localPosition = 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
                };
            });
        }

        public static Tweener DOFade(this CanvasGroup g, float to, float duration) { return To(g, duration, () => g.alpha, a => g.alpha = a, to); }
        public static Tweener DOFade(this Graphic g, float to, float duration) { return To(g, duration, () => g.color.a, a => g.color = Alpha(g.color, a), to); }
        public static Tweener DOFade(this SpriteRenderer r, float to, float duration) { return To(r, duration, () => r.color.a, a => r.color = Alpha(r.color, a), to); }
        public static Tweener DOFade(this Material m, float to, float duration) { return To(m, duration, () => m.color.a, a => m.color = Alpha(m.color, a), to); }
        public static Tweener DOColor(this Graphic g, Color to, float duration) { return To(g, duration, () => g.color, c => g.color = c, to); }
        public static Tweener DOFillAmount(this Image i, float to, float duration) { return To(i, duration, () => i.fillAmount, f => i.fillAmount = f, to); }

        public static void DOKill(this Component target, bool complete = false) { DOTween.Kill(target, complete); }
    }
}
