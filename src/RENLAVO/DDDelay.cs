using System;

namespace RENLAVO
{
    /// <summary>
    /// 全局延时调用, by Time.deltaTime on a hidden runner. A name is pending until its one-shot fires,
    /// or until DelayKill for a repeat.
    /// </summary>
    public static class DDDelay
    {
        public static void DelayCall(float seconds, Action action)
        {
            DDDelayRunner.Get().Add(null, null, seconds, false, action);
        }

        /// <summary>
        /// A new call with the same name replaces the pending one.
        /// </summary>
        public static void DelayCall(string name, float seconds, Action action)
        {
            DDDelayRunner.Get().Add(null, name, seconds, false, action);
        }

        /// <summary>
        /// First call one interval after registering, then every interval until DelayKill(name).
        /// </summary>
        public static void DelayCallRepeat(string name, float interval, Action action)
        {
            DDDelayRunner.Get().Add(null, name, interval, true, action);
        }

        public static bool DelayContains(string name)
        {
            return DDDelayRunner.Get().Contains(null, name);
        }

        /// <summary>
        /// An unknown name is ignored.
        /// </summary>
        public static void DelayKill(string name)
        {
            DDDelayRunner.Get().Kill(null, name);
        }
    }
}
