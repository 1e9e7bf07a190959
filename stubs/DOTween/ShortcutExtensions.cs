// This file stands in for the DOTween tweening library: the shortcut methods on Transform and SpriteRenderer.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Add(t, duration, () =>
            {
                Vector3 s = t.position;
                return p => t.position = Vector3.LerpUnclamped(s, endValue, p);
            });
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            return DOTween.Add(t, duration, () =>
            {
                float s = t.position.x;
                return p => { Vector3 v = t.position; v.x = Mathf.Lerp(s, endValue, p); t.position = v; };
            });
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return DOTween.Add(t, duration, () =>
            {
                float s = t.position.y;
                return p => { Vector3 v = t.position; v.y = Mathf.Lerp(s, endValue, p); t.position = v; };
            });
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Add(t, duration, () =>
            {
                Vector3 s = t.localPosition;
                return p => t.localPosition = Vector3.LerpUnclamped(s, endValue, p);
            });
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Add(t, duration, () =>
            {
                Vector3 s = t.localScale;
                return p => t.localScale = Vector3.LerpUnclamped(s, endValue, p);
            });
        }

        // FastBeyond360: the Euler angles go from the start to the end value, whole turns included.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode)
        {
            return DOTween.Add(t, duration, () =>
            {
                Vector3 s = t.rotation.eulerAngles;
                return p => t.rotation = Quaternion.Euler(Vector3.LerpUnclamped(s, endValue, p));
            });
        }

        // A Catmull-Rom curve from the current position through the points, paced by chord length.
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            // In this stub pathType, pathMode and resolution are ignored, unlike DOTween, which
            // uses resolution to subdivide a curved path.
            return DOTween.Add(t, duration, () =>
            {
                List<Vector3> pts = new List<Vector3> { t.position };
                pts.AddRange(path);
                float[] at = new float[pts.Count];
                for (int i = 1; i < pts.Count; i++)
                    at[i] = at[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
                return p => t.position = CatmullRom(pts, at, p * at[at.Length - 1]);
            });
        }

        static Vector3 CatmullRom(List<Vector3> pts, float[] at, float d)
        {
            int last = pts.Count - 1, i = 0;
            if (last == 0 || d >= at[last])
                return pts[last];
            while (i < last - 1 && d > at[i + 1])
                i++;
            float u = at[i + 1] > at[i] ? (d - at[i]) / (at[i + 1] - at[i]) : 1f;
            Vector3 p0 = pts[Mathf.Max(i - 1, 0)], p1 = pts[i], p2 = pts[i + 1], p3 = pts[Mathf.Min(i + 2, last)];
            return (p1 * 2f + (p2 - p0) * u + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (u * u)
                + (p1 * 3f - p0 - p2 * 3f + p3) * (u * u * u)) * 0.5f;
        }

        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            // randomness and snapping are ignored in this stub, unlike DOTween, where randomness
            // varies the direction of each shake and snapping rounds values to whole numbers.
            return Shake(t, duration, strength, vibrato, fadeOut, () => t.localPosition, v => t.localPosition = v);
        }

        public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            return t.DOShakePosition(duration, Vector3.one * strength, vibrato, randomness, snapping, fadeOut);
        }

        public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            return Shake(t, duration, strength, vibrato, fadeOut, () => t.localRotation.eulerAngles, v => t.localRotation = Quaternion.Euler(v));
        }

        public static Tweener DOShakeRotation(this Transform t, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            return t.DOShakeRotation(duration, Vector3.one * strength, vibrato, randomness, fadeOut);
        }

        public static Tweener DOShakeScale(this Transform t, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            return Shake(t, duration, Vector3.one * strength, vibrato, fadeOut, () => t.localScale, v => t.localScale = v);
        }

        // Goes through `vibrato` random offsets within strength (smaller each time with fadeOut)
        // and back to zero, so the value ends where it began.
        static Tweener Shake(Transform t, float duration, Vector3 strength, int vibrato, bool fadeOut, System.Func<Vector3> get, System.Action<Vector3> set)
        {
            return DOTween.Add(t, duration, () =>
            {
                Vector3 s = get();
                Vector3[] offsets = new Vector3[vibrato + 2];
                for (int i = 1; i <= vibrato; i++)
                    offsets[i] = new Vector3(strength.x * UnityEngine.Random.Range(-1f, 1f), strength.y * UnityEngine.Random.Range(-1f, 1f),
                        strength.z * UnityEngine.Random.Range(-1f, 1f)) * (fadeOut ? 1f - (i - 1f) / vibrato : 1f);
                return p =>
                {
                    float x = p * (vibrato + 1);
                    int i = Mathf.Min((int)x, vibrato);
                    set(s + Vector3.LerpUnclamped(offsets[i], offsets[i + 1], x - i));
                };
            });
        }

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
        {
            return DOTween.Add(r, duration, () =>
            {
                Color s = r.color;
                return p => r.color = Color.Lerp(s, endValue, p);
            });
        }

        public static int DOKill(this Component target)
        {
            // DOTween's DOKill also takes an optional complete flag; this stub always kills
            // without completing.
            return DOTween.Kill(target);
        }

        public static int DOPause(this Component target)
        {
            return DOTween.ForTarget(target, t => t.playing = false);
        }

        public static int DOPlay(this Component target)
        {
            return DOTween.ForTarget(target, t => t.playing = true);
        }
    }
}
