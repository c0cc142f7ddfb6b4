// Stand-in for Unity (UnityEngine.Events): plain headless implementation, not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_Calls = new List<Delegate>();

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        // Calls the listeners registered when Invoke starts, in the order they were added.
        public void Invoke()
        {
            foreach (Delegate call in m_Calls.ToArray())
            {
                ((UnityAction)call)();
            }
        }
    }
}
