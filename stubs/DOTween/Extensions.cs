// Stand-in for DOTween (DG.Tweening): plain headless implementation, not the plug-in.
// Settings (SetEase, SetLoops, sequence building...) and controls (Kill, Restart, Play...).
namespace DG.Tweening
{
    /// <summary>
    /// DOTween returns a null or inactive tween unchanged from its settings methods. This stub has
    /// no such check and writes fields directly, so passing a null tween or sequence throws.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.duration, t, null);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t, null);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(s.duration, null, callback);
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onPlay = action;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return SetEase(t, ease, TweenMath.DefaultOvershoot);
        }

        // For Flash the overshoot is the number of flashes; for the Back eases the overshoot.
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            t.ease = ease;
            t.overshoot = overshoot;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return SetLoops(t, loops, LoopType.Restart);
        }

        // -1 loops forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.playing;
        }

        // complete = true first jumps to the end and calls OnComplete; a killed tween calls nothing.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
                t.DoKill(complete);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null)
                t.DoPause();
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null)
                t.DoPlay();
            return t;
        }

        public static void Restart(this Tween t)
        {
            if (t != null)
                t.DoRewind(true);
        }

        // Back to the start values, paused.
        public static void Rewind(this Tween t)
        {
            if (t != null)
                t.DoRewind(false);
        }
    }
}
