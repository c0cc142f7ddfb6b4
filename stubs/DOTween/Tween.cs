// Stand-in for DOTween (DG.Tweening): plain headless implementation, not the plug-in.
// The tween core: Tween, Tweener, Sequence, the eases and the hidden runner that advances them.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        // Per-tween speed multiplier (nested tweens run at their sequence's speed).
        public float timeScale = 1f;

        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool autoKill = true;
        internal Ease ease = Ease.OutQuad;
        internal float overshoot = TweenMath.DefaultOvershoot;
        internal TweenCallback onComplete;
        internal TweenCallback onPlay;
        internal Sequence owner;

        internal bool active = true;
        internal bool playing = true;
        internal bool complete;
        internal bool started;
        internal bool playPending = true;
        internal float delayElapsed;
        internal float elapsed;
        internal int createdFrame;
        // Bumped by Kill, Rewind and Restart, so a running update notices a callback changed the tween.
        internal int version;

        internal Tween()
        {
            createdFrame = Time.frameCount;
            TweenRunner.Add(this);
        }

        // Length of the tween inside a sequence (an endless nested loop counts once).
        internal float FullDuration
        {
            get { return delay + duration * (loops < 0 ? 1 : loops); }
        }

        internal abstract bool TargetGone();

        internal virtual bool HasTarget(object target)
        {
            return false;
        }

        internal virtual void Startup()
        {
        }

        // Renders loop `loop` at `position` seconds into it.
        internal abstract void Render(int loop, float position);

        // Puts the animated values back to their start values (only if the tween has started).
        internal abstract void RenderStart();

        // Renders the state `e` seconds after the delay; true when that is past the last loop.
        internal bool RenderElapsed(float e)
        {
            if (duration <= 0f || (loops > 0 && e + TweenMath.Epsilon >= duration * loops))
            {
                Render(loops > 0 ? loops - 1 : 0, duration);
                return true;
            }
            int loop = (int)((e + TweenMath.Epsilon) / duration);
            Render(loop, System.Math.Max(0f, e - loop * duration));
            return false;
        }

        // Top-level step from the runner.
        internal void Advance(float dt)
        {
            int v = version;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed + TweenMath.Epsilon < delay)
                    return;
                dt = System.Math.Max(0f, delayElapsed - delay);
                delayElapsed = delay;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            if (playPending)
            {
                playPending = false;
                TweenMath.Call(onPlay);
                if (version != v)
                    return;
            }
            elapsed += dt;
            bool done = RenderElapsed(elapsed);
            if (done && version == v)
                DoComplete();
        }

        // Nested step from the owning sequence; `local` is the time since the tween's place in it.
        internal void RenderNested(float local)
        {
            float t = local - delay;
            if (t < 0f)
            {
                if (!started)
                    return;
                t = 0f;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            RenderElapsed(t);
        }

        void DoComplete()
        {
            complete = true;
            playing = false;
            int v = version;
            TweenMath.Call(onComplete);
            if (version == v && autoKill)
                DoKill(false);
        }

        internal void DoKill(bool completeFirst)
        {
            if (!active || owner != null)
                return;
            if (TargetGone())
                completeFirst = false;
            if (completeFirst && !complete && loops >= 0)
            {
                if (!started)
                {
                    started = true;
                    Startup();
                }
                int v = version;
                RenderElapsed(duration * System.Math.Max(loops, 1));
                if (version != v || !active)
                    return;
                DoComplete();
                if (!active)
                    return;
            }
            active = false;
            playing = false;
            version++;
        }

        internal void DoRewind(bool play)
        {
            if (!active || owner != null)
                return;
            if (TargetGone())
            {
                DoKill(false);
                return;
            }
            version++;
            RenderStart();
            elapsed = 0f;
            complete = false;
            delayElapsed = 0f;
            playing = play;
            if (play)
                playPending = true;
        }

        internal void DoPlay()
        {
            if (!active || owner != null || playing || complete)
                return;
            playing = true;
            playPending = true;
        }

        internal void DoPause()
        {
            if (active && owner == null)
                playing = false;
        }
    }

    // One value animated through an apply function that the setup builds when the tween starts
    // (so start values are read then, as DOTween does).
    public sealed class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly bool hasTarget;
        readonly System.Func<System.Action<float>> setup;
        System.Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, System.Func<System.Action<float>> setup)
        {
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
            this.duration = duration;
            this.setup = setup;
        }

        internal override bool HasTarget(object target)
        {
            return hasTarget && ReferenceEquals(this.target, target);
        }

        internal override bool TargetGone()
        {
            return hasTarget && target == null;
        }

        internal override void Startup()
        {
            apply = setup();
        }

        internal override void Render(int loop, float position)
        {
            bool back = loopType == LoopType.Yoyo && (loop & 1) == 1;
            float t = duration > 0f ? position / duration : 1f;
            if (back)
                t = 1f - t;
            apply(TweenMath.Evaluate(ease, t, overshoot));
        }

        internal override void RenderStart()
        {
            if (started)
                apply(0f);
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float start;
            public float end;
            public Tween tween;
            public TweenCallback callback;
        }

        // Sorted by start time; equal starts keep their insertion order.
        readonly List<Item> items = new List<Item>();
        // Playhead inside the current loop, in forward time (-1 = before anything ran).
        float cur = -1f;
        int curLoop;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                if (!tween.active || tween.owner != null)
                    return;
                tween.owner = this;
            }
            Item item = new Item();
            item.start = at;
            item.end = at + (tween != null ? tween.FullDuration : 0f);
            item.tween = tween;
            item.callback = callback;
            int i = 0;
            while (i < items.Count && items[i].start <= at)
                i++;
            items.Insert(i, item);
            if (item.end > duration)
                duration = item.end;
        }

        internal override bool TargetGone()
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].tween != null && items[i].tween.TargetGone())
                    return true;
            }
            return false;
        }

        internal override void Render(int loop, float position)
        {
            int v = version;
            while (curLoop < loop)
            {
                float loopEnd = Backwards(curLoop) ? 0f : duration;
                Step(cur, loopEnd);
                if (version != v)
                    return;
                curLoop++;
                if (loopType == LoopType.Restart)
                {
                    RewindChildren();
                    cur = -1f;
                }
                else
                {
                    cur = loopEnd;
                }
            }
            Step(cur, Backwards(loop) ? duration - position : position);
        }

        internal override void RenderStart()
        {
            RewindChildren();
            cur = -1f;
            curLoop = 0;
        }

        bool Backwards(int loop)
        {
            return loopType == LoopType.Yoyo && (loop & 1) == 1;
        }

        void RewindChildren()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                Tween t = items[i].tween;
                if (t != null && t.started)
                    t.RenderStart();
            }
        }

        // Moves the playhead from a to b, updating the children it passes (callbacks only forward).
        void Step(float a, float b)
        {
            int v = version;
            cur = b;
            if (b > a)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    Item it = items[i];
                    if (it.start > b + TweenMath.Epsilon)
                        break;
                    if (it.tween == null)
                    {
                        if (it.start > a + TweenMath.Epsilon)
                        {
                            TweenMath.Call(it.callback);
                            if (version != v)
                                return;
                        }
                    }
                    else if (it.end > a + TweenMath.Epsilon)
                    {
                        it.tween.RenderNested(System.Math.Min(b, it.end) - it.start);
                        if (it.end <= b + TweenMath.Epsilon)
                        {
                            TweenMath.Call(it.tween.onComplete);
                            if (version != v)
                                return;
                        }
                    }
                }
            }
            else if (b < a)
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    Item it = items[i];
                    if (it.tween != null && it.end >= b && it.start < a)
                        it.tween.RenderNested(System.Math.Max(b, it.start) - it.start);
                }
            }
        }
    }

    internal static class TweenMath
    {
        internal const float DefaultOvershoot = 1.70158f;
        // Slack for float time sums, so a 0.1 s tween stepped by 0.02 s ends on the fifth step.
        internal const float Epsilon = 1e-5f;

        internal static float Evaluate(Ease ease, float t, float s)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InBack:
                    return t * t * ((s + 1f) * t - s);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.OutCubic:
                    t -= 1f;
                    return t * t * t + 1f;
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1f - (float)System.Math.Pow(2, -10 * t);
                case Ease.Flash:
                    // s = number of flashes: each goes start -> end or end -> start, so an even
                    // count ends on the start value.
                    int n = System.Math.Max(1, (int)System.Math.Round(s));
                    float x = t * n;
                    int k = (int)x;
                    if (k >= n)
                        return (n & 1) == 0 ? 0f : 1f;
                    float f = x - k;
                    return (k & 1) == 0 ? f : 1f - f;
                // Every ease value not handled above falls back to OutQuad in this stub, while
                // DOTween computes a distinct curve for each of its ease types.
                default:
                    return -t * (t - 2f);
            }
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
                return;
            try
            {
                callback();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        internal static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
        }
    }

    // Hidden DontDestroyOnLoad object that advances the top-level tweens every frame. A new one is
    // made when the old one has been destroyed (HeadlessPlayer.Reset), which drops its tweens.
    internal sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner current;

        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (current == null)
            {
                bool building = HeadlessPlayer.BuildingAssets;
                HeadlessPlayer.BuildingAssets = false;
                try
                {
                    GameObject go = new GameObject("[DOTween]");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    current = go.AddComponent<TweenRunner>();
                }
                finally
                {
                    HeadlessPlayer.BuildingAssets = building;
                }
            }
            current.tweens.Add(tween);
        }

        internal static List<Tween> All()
        {
            return current == null ? new List<Tween>() : current.tweens;
        }

        void Update()
        {
            float dt = Time.deltaTime;
            int frame = Time.frameCount;
            int count = tweens.Count;
            for (int i = 0; i < count; i++)
            {
                Tween t = tweens[i];
                if (!t.active || t.owner != null)
                    continue;
                if (t.TargetGone())
                {
                    t.DoKill(false);
                    continue;
                }
                // A tween starts on the first update after the frame that made it.
                if (!t.playing || t.createdFrame == frame)
                    continue;
                try
                {
                    t.Advance(dt * t.timeScale);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    t.DoKill(false);
                }
            }
            tweens.RemoveAll(t => !t.active || t.owner != null);
        }
    }
}
