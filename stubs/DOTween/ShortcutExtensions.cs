// Stand-in for DOTween (DG.Tweening): the shortcut tweens on Transform and 2D Toolkit sprites, DOKill and DOPlay.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Neither this method nor the single-axis moves below take a snapping parameter, unlike
        /// DOTween's, which rounds to whole numbers when snapping is set.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return VectorTween(target, endValue, duration, () => target.position, v => target.position = v);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return FloatTween(target, endValue, duration, () => target.position.y,
                y => target.position = new Vector3(target.position.x, y, target.position.z));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return VectorTween(target, endValue, duration, () => target.localPosition, v =>
            {
                target.localPosition = snapping
                    ? new Vector3(System.MathF.Round(v.x), System.MathF.Round(v.y), System.MathF.Round(v.z))
                    : v;
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return FloatTween(target, endValue, duration, () => target.localPosition.x,
                x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return FloatTween(target, endValue, duration, () => target.localPosition.y,
                y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return VectorTween(target, endValue, duration, () => target.localScale, v => target.localScale = v);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return FloatTween(target, endValue, duration, () => target.localScale.z,
                z => target.localScale = new Vector3(target.localScale.x, target.localScale.y, z));
        }

        // Fast turns each angle the shortest way; FastBeyond360 by the whole difference; relative
        // adds the given angles. Speed-based, the speed is in degrees a second.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = Vector3.zero, change = Vector3.zero;
            Tweener t = new Tweener(target, duration);
            t.begin = relative =>
            {
                from = target.localEulerAngles;
                change = relative ? endValue : endValue - from;
                if (!relative && mode == RotateMode.Fast)
                {
                    change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
                }
                return change.magnitude;
            };
            t.apply = e => target.localEulerAngles = from + change * e;
            return t;
        }

        // Runs from the current local position through the waypoints in order, by straight
        // segments (CatmullRom too). Waypoint 0 is the start, waypoint i is path[i - 1].
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            // pathMode and resolution are ignored here, whereas DOTween uses resolution to set how
            // finely a CatmullRom path is divided.
            int last = path.Length;
            Vector3[] points = new Vector3[last + 1];
            float[] lengths = new float[last + 1];
            Tweener t = new Tweener(target, duration);
            // The relative flag is ignored, so the waypoints stay as given, whereas DOTween
            // offsets a relative path's waypoints by its start position.
            t.begin = relative =>
            {
                points[0] = target.localPosition;
                for (int i = 1; i <= last; i++)
                {
                    points[i] = path[i - 1];
                    lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).magnitude;
                }
                return lengths[last];
            };
            t.apply = e =>
            {
                float d = System.Math.Clamp(e, 0f, 1f) * lengths[last];
                int seg = System.Math.Min(1, last);
                while (seg < last && lengths[seg] < d)
                {
                    seg++;
                }
                int prev = System.Math.Max(seg - 1, 0);
                float len = lengths[seg] - lengths[prev];
                float f = len > 0 ? (d - lengths[prev]) / len : 1;
                target.localPosition = points[prev] + (points[seg] - points[prev]) * f;
                int reached = 0;
                while (reached < last && lengths[reached + 1] <= d)
                {
                    reached++;
                }
                t.ReachWaypoint(reached);
            };
            return t;
        }

        public static Tweener DOFade(this tk2dSprite target, float endValue, float duration)
        {
            return FloatTween(target, endValue, duration, () => target.color.a,
                a => target.color = new Color(target.color.r, target.color.g, target.color.b, a));
        }

        public static Tweener DOFade(this tk2dTextMesh target, float endValue, float duration)
        {
            return FloatTween(target, endValue, duration, () => target.color.a,
                a => target.color = new Color(target.color.r, target.color.g, target.color.b, a));
        }

        // Kills the tweens made on this target; with complete, each first jumps to its end and
        // fires OnComplete (endless loops are only killed). Returns how many were killed.
        public static int DOKill(this Component target, bool complete = false)
        {
            return Tweener.KillAll(target, complete);
        }

        public static int DOPlay(this Component target)
        {
            return Tweener.PlayAll(target);
        }

        static Tweener FloatTween(Component target, float endValue, float duration, System.Func<float> get, System.Action<float> set)
        {
            float from = 0, to = endValue;
            Tweener t = new Tweener(target, duration);
            t.begin = relative =>
            {
                from = get();
                to = relative ? from + endValue : endValue;
                return System.MathF.Abs(to - from);
            };
            t.apply = e => set(from + (to - from) * e);
            return t;
        }

        static Tweener VectorTween(Component target, Vector3 endValue, float duration, System.Func<Vector3> get, System.Action<Vector3> set)
        {
            Vector3 from = Vector3.zero, to = endValue;
            Tweener t = new Tweener(target, duration);
            t.begin = relative =>
            {
                from = get();
                to = relative ? from + endValue : endValue;
                return (to - from).magnitude;
            };
            t.apply = e => set(from + (to - from) * e);
            return t;
        }

        static float Shortest(float delta)
        {
            delta %= 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            else if (delta < -180f)
            {
                delta += 360f;
            }
            return delta;
        }
    }
}
