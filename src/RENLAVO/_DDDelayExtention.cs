using System;
using UnityEngine;

namespace RENLAVO
{
    /// <summary>
    /// 按所有者的延时调用: like DDDelay, but names are per owner and an owner's delays are dropped when it
    /// is destroyed (not when it is only inactive).
    /// </summary>
    public static class _DDDelayExtention
    {
        public static void DelayCall(this MonoBehaviour owner, float seconds, Action action)
        {
            DDDelayRunner.Get().Add(owner, null, seconds, false, action);
        }

        public static void DelayCall(this MonoBehaviour owner, string name, float seconds, Action action)
        {
            DDDelayRunner.Get().Add(owner, name, seconds, false, action);
        }

        public static bool DelayContains(this MonoBehaviour owner, string name)
        {
            return DDDelayRunner.Get().Contains(owner, name);
        }

        public static void DelayKill(this MonoBehaviour owner, string name)
        {
            DDDelayRunner.Get().Kill(owner, name);
        }
    }
}
