// Stand-in for DOTween (DG.Tweening): the tween with its chained settings and callbacks, and the updater object.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// This stub's LoopType has only Restart and Yoyo, while DOTween's also has Incremental.
    /// </summary>
    public enum LoopType
    {
        Restart, Yoyo
    }

    /// <summary>
    /// This stub's RotateMode has only Fast and FastBeyond360, while DOTween's also has
    /// WorldAxisAdd and LocalAxisAdd.
    /// </summary>
    public enum RotateMode
    {
        Fast, FastBeyond360
    }

    public enum PathType
    {
        Linear, CatmullRom
    }

    /// <summary>
    /// This stub's PathMode has only Full3D, while DOTween's also has Ignore, TopDown2D and
    /// Sideways2D.
    /// </summary>
    public enum PathMode
    {
        Full3D
    }

    public class Tweener
    {
        static readonly List<Tweener> active = new List<Tweener>();
        static DOTweenComponent runner;

        readonly Component target;
        readonly float durationOrSpeed;
        // Reads the start values (told whether the tween is relative) and returns the distance to cover.
        internal System.Func<bool, float> begin;
        // Sets the target's value at an eased fraction of the way (it may leave 0..1 for overshooting eases).
        internal System.Action<float> apply;
        internal int waypoint = -1;
        float delay, duration, position;
        Ease ease = Ease.OutQuad;
        int loops = 1, completedLoops;
        LoopType loopType = LoopType.Restart;
        bool relative, speedBased, started, killed;
        TweenCallback onComplete, onStepComplete, onUpdate;
        TweenCallback<int> onWaypointChange;

        internal Tweener(Component target, float duration)
        {
            this.target = target;
            durationOrSpeed = duration;
            if (runner == null)
            {
                // The first tween (or the first after the updater was destroyed) makes the updater.
                active.Clear();
                GameObject go = new GameObject("[DOTween]");
                runner = go.AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(go);
            }
            active.Add(this);
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return this;
        }

        public Tweener SetLoops(int loops)
        {
            return SetLoops(loops, LoopType.Restart);
        }

        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops < 0 ? -1 : System.Math.Max(loops, 1);
            this.loopType = loopType;
            return this;
        }

        public Tweener SetRelative(bool isRelative = true)
        {
            relative = isRelative;
            return this;
        }

        public Tweener SetSpeedBased(bool isSpeedBased = true)
        {
            speedBased = isSpeedBased;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tweener OnStepComplete(TweenCallback action)
        {
            onStepComplete = action;
            return this;
        }

        public Tweener OnUpdate(TweenCallback action)
        {
            onUpdate = action;
            return this;
        }

        public Tweener OnWaypointChange(TweenCallback<int> action)
        {
            onWaypointChange = action;
            return this;
        }

        internal static void UpdateAll(float deltaTime)
        {
            // Callbacks may make or kill tweens, so walk a copy; tweens made now start next frame.
            foreach (Tweener t in active.ToArray())
            {
                if (!t.killed)
                {
                    t.Step(deltaTime);
                }
            }
        }

        internal static int KillAll(Component target, bool complete)
        {
            int count = 0;
            foreach (Tweener t in active.ToArray())
            {
                if (t.killed || !ReferenceEquals(t.target, target))
                {
                    continue;
                }
                count++;
                if (complete && t.loops >= 0 && !t.Dead())
                {
                    t.Complete();
                }
                t.Kill();
            }
            return count;
        }

        internal static int PlayAll(Component target)
        {
            // Tweens play from the moment they are made and nothing here pauses them, so none is
            // waiting to be played.
            return 0;
        }

        bool Dead()
        {
            if (!killed && target == null)
            {
                Kill();
            }
            return killed;
        }

        void Kill()
        {
            killed = true;
            active.Remove(this);
        }

        void Startup()
        {
            started = true;
            float distance = begin(relative);
            duration = !speedBased ? durationOrSpeed : durationOrSpeed > 0 ? distance / durationOrSpeed : 0;
        }

        void Apply(float fraction)
        {
            bool backward = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
            apply(Eases.Evaluate(ease, backward ? 1 - fraction : fraction));
        }

        void Step(float deltaTime)
        {
            if (Dead())
            {
                return;
            }
            if (!started)
            {
                if (delay > deltaTime)
                {
                    delay -= deltaTime;
                    return;
                }
                deltaTime -= delay;
                delay = 0;
                Startup();
            }
            position += deltaTime;
            while (position >= duration)
            {
                Apply(1);
                if (killed)
                {
                    return;
                }
                completedLoops++;
                position = duration > 0 ? position - duration : 0;
                if ((loops >= 0 && completedLoops >= loops) || duration <= 0)
                {
                    Kill();
                    Invoke(onUpdate);
                    Invoke(onStepComplete);
                    Invoke(onComplete);
                    return;
                }
                Invoke(onStepComplete);
                if (Dead())
                {
                    return;
                }
                if (loopType == LoopType.Restart)
                {
                    waypoint = -1;
                }
            }
            Apply(position / duration);
            if (!killed)
            {
                Invoke(onUpdate);
            }
        }

        // Jumps to the end of the last loop and fires OnComplete (DOKill(true)).
        void Complete()
        {
            if (!started)
            {
                Startup();
            }
            completedLoops = loops - 1;
            Apply(1);
            Kill();
            Invoke(onComplete);
        }

        internal void ReachWaypoint(int index)
        {
            while (waypoint != index && !killed)
            {
                waypoint += waypoint < index ? 1 : -1;
                if (onWaypointChange != null)
                {
                    int reached = waypoint;
                    Invoke(() => onWaypointChange(reached));
                }
            }
        }

        static void Invoke(TweenCallback callback)
        {
            // As DOTween's safe mode does, an error in a callback is logged and the tweens go on.
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    // Lives on the "[DOTween]" object, kept across levels, and moves every tween once a frame.
    public sealed class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            Tweener.UpdateAll(Time.deltaTime);
        }
    }
}
