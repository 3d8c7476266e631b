// Replacement of the DOTween tweening library: the shortcuts the game calls on Transform,
// RectTransform, SpriteRenderer, Graphic (Image, Text) and CanvasGroup. Start values are read
// when the tween starts, after its delay.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static Tweener To<T>(UnityEngine.Object target, float duration, Func<T> get, Action<T> set, Func<T, float, T> lerp)
        {
            T start = default;
            return new Tweener(target, duration, () => start = get(), f => set(lerp(start, f)));
        }

        private static Tweener ToVector(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
            => To(target, duration, get, set, (start, f) => Vector3.Lerp(start, end(start), f));

        private static Tweener ToFloat(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end)
            => To(target, duration, get, set, (start, f) => start + (end - start) * f);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => ToVector(target, duration, () => target.position, v => target.position = v, s => endValue);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
            => ToVector(target, duration, () => target.position, v => target.position = v, s => new Vector3(s.x, endValue, s.z));

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => ToVector(target, duration, () => target.localScale, v => target.localScale = v, s => endValue);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(Vector3.one * endValue, duration);

        /// <summary>
        /// Each Euler angle is lerped on its own, so in Fast mode a turn from 350 to 10 degrees
        /// goes 340 degrees backwards through 180, unlike DOTween's Fast mode, which takes the
        /// shortest way.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => ToVector(target, duration, () => target.eulerAngles, v => target.eulerAngles = v,
                s => mode == RotateMode.LocalAxisAdd || mode == RotateMode.WorldAxisAdd ? s + endValue : endValue);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => ToVector(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v,
                s => mode == RotateMode.LocalAxisAdd ? s + endValue : endValue);

        /// <summary>Follows the waypoints linearly at an even speed, from where the target is when it starts.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            Vector3[] points = null;
            return new Tweener(target, duration, () =>
            {
                points = new Vector3[path.Length + 1];
                points[0] = target.position;
                path.CopyTo(points, 1);
            }, f => target.position = PointAt(points, f));
        }

        private static Vector3 PointAt(Vector3[] points, float fraction)
        {
            float total = 0;
            for (int i = 1; i < points.Length; i++) total += Vector3.Distance(points[i - 1], points[i]);
            float left = fraction * total;
            for (int i = 1; i < points.Length; i++)
            {
                float length = Vector3.Distance(points[i - 1], points[i]);
                if (left <= length && length > 0) return Vector3.Lerp(points[i - 1], points[i], left / length);
                left -= length;
            }
            return points[points.Length - 1];
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
            => ToVector(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, s => endValue);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
            => ToVector(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, s => new Vector3(endValue, s.y));

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
            => ToVector(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, s => new Vector3(s.x, endValue));

        private static Tweener ToColor(UnityEngine.Object target, float duration, Func<Color> get, Action<Color> set, Func<Color, Color> end)
            => To(target, duration, get, set, (start, f) => Color.Lerp(start, end(start), f));

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => ToColor(target, duration, () => target.color, c => target.color = c, s => new Color(s.r, s.g, s.b, endValue));

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
            => ToColor(target, duration, () => target.color, c => target.color = c, s => endValue);

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => ToColor(target, duration, () => target.color, c => target.color = c, s => new Color(s.r, s.g, s.b, endValue));

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => ToColor(target, duration, () => target.color, c => target.color = c, s => endValue);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => ToFloat(target, duration, () => target.alpha, a => target.alpha = a, endValue);
    }
}
