// Stand-in for DOTween (DG.Tweening): the DO* shortcut extensions src calls on Unity components.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Make<T>(UnityEngine.Object target, float duration, Func<T> get, Action<T> set, Func<T, float, T> at)
        {
            T start = default;
            return new Tweener(target, duration, () => start = get(), p => set(at(start, p)));
        }

        static Tweener Float(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end)
            => Make<float>(target, duration, get, set, (s, p) => s + (end - s) * p);

        static Tweener Vector(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
            => Make<Vector3>(target, duration, get, set, (s, p) => s + (end - s) * p);

        static Color WithAlpha(Color c, float a) { c.a = a; return c; }

        // Fades
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => Float(target, duration, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue);
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => Float(target, duration, () => target.alpha, a => target.alpha = a, endValue);
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => Float(target, duration, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue);

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
            => Make<Color>(target, duration, () => target.color, c => target.color = c,
                (s, p) => new Color(s.r + (endValue.r - s.r) * p, s.g + (endValue.g - s.g) * p, s.b + (endValue.b - s.b) * p, s.a + (endValue.a - s.a) * p));

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
            => Float(target, duration, () => target.orthographicSize, v => target.orthographicSize = v, endValue);

        // Types the text in: the first characters of endValue replace the old text as time goes on.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true)
            => Make<string>(target, duration, () => target.text ?? "", v => target.text = v, (s, p) =>
            {
                // richTextEnabled is ignored here, so tags in endValue are typed character by
                // character, unlike DOTween, which keeps rich-text tags intact while animating
                // when it is true.
                int n = (int)Math.Round(endValue.Length * Math.Min(1f, p));
                return endValue.Substring(0, n) + (n < s.Length && p < 1f ? s.Substring(n) : "");
            });

        // Transform
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vector(target, duration, () => target.position, v => target.position = v, endValue);

        /// <summary>
        /// The snapping flag is ignored here and in DOMove, DOMoveY and DOLocalMoveX, unlike
        /// DOTween, which rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Float(target, duration, () => target.position.x, x => { var v = target.position; v.x = x; target.position = v; }, endValue);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Float(target, duration, () => target.position.y, y => { var v = target.position; v.y = y; target.position = v; }, endValue);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Float(target, duration, () => target.localPosition.x, x => { var v = target.localPosition; v.x = x; target.localPosition = v; }, endValue);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Vector(target, duration, () => target.localScale, v => target.localScale = v, endValue);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => Float(target, duration, () => target.localScale.y, y => { var v = target.localScale; v.y = y; target.localScale = v; }, endValue);

        // Fast mode: each euler axis turns the short way round.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = default, change = default;
            return new Tweener(target, duration, () =>
            {
                start = target.rotation.eulerAngles;
                change = endValue - start;
                // Only Fast is handled specially; every other mode treats endValue as an absolute
                // target. This differs from DOTween, where WorldAxisAdd and LocalAxisAdd add
                // endValue to the current rotation.
                if (mode == RotateMode.Fast)
                    change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
            }, p => target.rotation = Quaternion.Euler(start + change * p));
        }

        static float Shortest(float a)
        {
            a %= 360f;
            if (a > 180f) a -= 360f;
            else if (a < -180f) a += 360f;
            return a;
        }
    }
}
