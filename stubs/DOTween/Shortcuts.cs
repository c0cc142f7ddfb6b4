// Stand-in for DOTween (DG.Tweening): plain headless implementation, not the plug-in.
// The shortcut tweens on Unity objects (old ShortcutExtensions / 43 / 46 classes).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping flag is ignored in this stub, so the position is never rounded. In DOTween,
        /// true snaps every tweened value to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return t => target.position = TweenMath.Lerp(from, endValue, t);
            });
        }

        /// <summary>
        /// As with DOMove, snapping is ignored here, while DOTween rounds the local position to
        /// whole numbers when it is true.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return t => target.localPosition = TweenMath.Lerp(from, endValue, t);
            });
        }

        // Blendable moves apply only their own change since the last frame, so several add up.
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            // Snapping is not passed on and has no effect in this stub. DOTween rounds the blended
            // values to whole numbers when it is true.
            return Blendable(target, byValue, duration, false);
        }

        /// <summary>
        /// Snapping is ignored here as well, unlike DOTween, which snaps to whole numbers when it
        /// is true.
        /// </summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            return Blendable(target, byValue, duration, true);
        }

        static Tweener Blendable(Transform target, Vector3 byValue, float duration, bool local)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 applied = Vector3.zero;
                return t =>
                {
                    Vector3 now = byValue * t;
                    if (local)
                        target.localPosition = target.localPosition + (now - applied);
                    else
                        target.position = target.position + (now - applied);
                    applied = now;
                };
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, false);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, true);
        }

        // Fast: each Euler axis the short way round; FastBeyond360: straight to the given angles
        // (several turns); LocalAxisAdd: adds the rotation about the object's own axes.
        static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            return new Tweener(target, duration, () =>
            {
                if (mode == RotateMode.LocalAxisAdd)
                {
                    Quaternion from = local ? target.localRotation : target.rotation;
                    return t => SetRotation(target, local, from * Quaternion.Euler(endValue * t));
                }
                Vector3 start = local ? target.localEulerAngles : target.eulerAngles;
                Vector3 change = endValue - start;
                if (mode == RotateMode.Fast)
                    change = new Vector3(ShortAngle(change.x), ShortAngle(change.y), ShortAngle(change.z));
                return t => SetRotation(target, local, Quaternion.Euler(start + change * t));
            });
        }

        static void SetRotation(Transform target, bool local, Quaternion q)
        {
            if (local)
                target.localRotation = q;
            else
                target.rotation = q;
        }

        static float ShortAngle(float a)
        {
            a %= 360f;
            if (a > 180f)
                a -= 360f;
            else if (a < -180f)
                a += 360f;
            return a;
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return t => target.localScale = TweenMath.Lerp(from, endValue, t);
            });
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localScale.x;
                return t =>
                {
                    Vector3 s = target.localScale;
                    target.localScale = new Vector3(TweenMath.Lerp(from, endValue, t), s.y, s.z);
                };
            });
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localScale.y;
                return t =>
                {
                    Vector3 s = target.localScale;
                    target.localScale = new Vector3(s.x, TweenMath.Lerp(from, endValue, t), s.z);
                };
            });
        }

        // Shakes: random offsets (UnityEngine.Random), fading out when fadeOut, ending on the start value.
        public static Tweener DOShakePosition(this Camera target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            // The randomness argument is never used in this stub. DOTween uses it to vary the
            // direction of each shake.
            Transform tr = target.transform;
            return Shake(target, duration, () =>
            {
                Vector3 from = tr.localPosition;
                System.Func<float, Vector3> offset = ShakeCurve(duration, strength, vibrato, fadeOut);
                return t => tr.localPosition = from + offset(t);
            });
        }

        /// <summary>
        /// Randomness is ignored in this stub, so every axis gets an independent offset up to
        /// strength. DOTween uses randomness to vary each shake's direction.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return Shake(target, duration, () =>
            {
                Quaternion from = target.localRotation;
                System.Func<float, Vector3> offset = ShakeCurve(duration, new Vector3(strength, strength, strength), vibrato, fadeOut);
                return t => target.localRotation = from * Quaternion.Euler(offset(t));
            });
        }

        /// <summary>
        /// Randomness is ignored in this stub, while DOTween uses it to vary the shake direction.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return Shake(target, duration, () =>
            {
                Vector3 from = target.localScale;
                System.Func<float, Vector3> offset = ShakeCurve(duration, strength, vibrato, fadeOut);
                return t => target.localScale = from + offset(t);
            });
        }

        static Tweener Shake(UnityEngine.Object target, float duration, System.Func<System.Action<float>> setup)
        {
            Tweener tw = new Tweener(target, duration, setup);
            tw.ease = Ease.Linear;
            return tw;
        }

        static System.Func<float, Vector3> ShakeCurve(float duration, Vector3 strength, int vibrato, bool fadeOut)
        {
            int n = System.Math.Max(2, (int)System.Math.Round(vibrato * duration));
            Vector3[] points = new Vector3[n + 1];
            points[0] = Vector3.zero;
            points[n] = Vector3.zero;
            for (int i = 1; i < n; i++)
            {
                float k = fadeOut ? 1f - (float)i / n : 1f;
                points[i] = new Vector3(Rand(strength.x) * k, Rand(strength.y) * k, Rand(strength.z) * k);
            }
            return t =>
            {
                if (t <= 0f)
                    return points[0];
                float x = t * n;
                int i = (int)x;
                if (i >= n)
                    return points[n];
                return TweenMath.Lerp(points[i], points[i + 1], x - i);
            };
        }

        static float Rand(float strength)
        {
            return strength == 0f ? 0f : UnityEngine.Random.Range(-strength, strength);
        }

        // Catmull-Rom paths start at the current position and pass through every waypoint (time spread by
        // distance).
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            // The pathType, pathMode and resolution arguments are ignored here, so the path is
            // always a curve. In DOTween, PathType.Linear moves along straight segments and
            // resolution sets how finely curved paths are sampled.
            return Path(target, path, duration, false);
        }

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType)
        {
            // The pathType argument is ignored in this stub and the path is always curved. DOTween
            // moves in straight segments for PathType.Linear.
            return Path(target, path, duration, true);
        }

        static Tweener Path(Transform target, Vector3[] path, float duration, bool local)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3[] p = new Vector3[path.Length + 1];
                p[0] = local ? target.localPosition : target.position;
                System.Array.Copy(path, 0, p, 1, path.Length);
                float[] dist = new float[p.Length];
                for (int i = 1; i < p.Length; i++)
                {
                    Vector3 d = p[i] - p[i - 1];
                    dist[i] = dist[i - 1] + (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
                }
                return t =>
                {
                    Vector3 v = PathPoint(p, dist, t);
                    if (local)
                        target.localPosition = v;
                    else
                        target.position = v;
                };
            });
        }

        static Vector3 PathPoint(Vector3[] p, float[] dist, float t)
        {
            int last = p.Length - 1;
            float total = dist[last];
            if (t >= 1f || total <= 0f)
                return p[last];
            if (t <= 0f)
                return p[0];
            float d = t * total;
            int i = 0;
            while (i < last - 1 && dist[i + 1] < d)
                i++;
            float seg = dist[i + 1] - dist[i];
            float u = seg > 0f ? (d - dist[i]) / seg : 1f;
            Vector3 p0 = p[System.Math.Max(i - 1, 0)];
            Vector3 p1 = p[i];
            Vector3 p2 = p[i + 1];
            Vector3 p3 = p[System.Math.Min(i + 2, last)];
            float u2 = u * u;
            float u3 = u2 * u;
            return (p1 * 2f + (p2 - p0) * u + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * u2 + (p1 * 3f - p0 - p2 * 3f + p3) * u3) * 0.5f;
        }
    }

    public static class ShortcutExtensions43
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return ToColor(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return ToAlpha(target, () => target.color, c => target.color = c, endValue, duration);
        }

        // The colour tween of any target with a colour, for SpriteRenderer here and Graphic in ShortcutExtensions46.
        internal static Tweener ToColor(UnityEngine.Object target, Func<Color> get, Action<Color> set, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = get();
                return t => set(TweenMath.Lerp(from, endValue, t));
            });
        }

        // Tweens only the alpha, leaving the rest of the colour as it is at each step.
        internal static Tweener ToAlpha(UnityEngine.Object target, Func<Color> get, Action<Color> set, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = get().a;
                return t =>
                {
                    Color c = get();
                    c.a = TweenMath.Lerp(from, endValue, t);
                    set(c);
                };
            });
        }
    }

    public static class ShortcutExtensions46
    {
        /// <summary>
        /// Snapping is ignored in this stub. DOTween rounds the anchored X to whole numbers when it
        /// is true.
        /// </summary>
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.anchoredPosition.x;
                return t =>
                {
                    Vector2 p = target.anchoredPosition;
                    target.anchoredPosition = new Vector2(TweenMath.Lerp(from, endValue, t), p.y);
                };
            });
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return ShortcutExtensions43.ToColor(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.alpha;
                return t => target.alpha = TweenMath.Lerp(from, endValue, t);
            });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOFade((Graphic)target, endValue, duration);
        }

        // Also used by TextMeshPro labels (a Graphic here).
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions43.ToAlpha(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = endValue < 0f ? 0f : (endValue > 1f ? 1f : endValue);
            return new Tweener(target, duration, () =>
            {
                float from = target.fillAmount;
                return t => target.fillAmount = TweenMath.Lerp(from, endValue, t);
            });
        }
    }
}
