// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. Component, Behaviour and
// MonoBehaviour (whose messages - Awake, Start, Update, ... - the engine finds by name).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public Component()
        {
        }

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject == null ? null : m_GameObject.m_Transform; }
        }

        internal override string GetName()
        {
            return m_GameObject == null ? base.GetName() : m_GameObject.name;
        }

        internal override void SetName(string value)
        {
            if (m_GameObject == null)
            {
                base.SetName(value);
            }
            else
            {
                m_GameObject.name = value;
            }
        }

        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        // Turning a MonoBehaviour on queues Start before its next Update if it never started. Its coroutines
        // keep running either way.
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    Engine.OnEnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private MessageSet m_Messages;
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;
        internal bool m_StartQueued;
        internal List<Coroutine> m_Coroutines;

        internal MessageSet Messages
        {
            get { return m_Messages ?? (m_Messages = MessageSet.For(GetType())); }
        }

        // Runs the routine at once up to its first yield, then each frame after Update as its yields say.
        // On an inactive object (or a destroyed one) nothing starts and null is returned, with an error log.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (m_Destroyed || m_GameObject == null || m_GameObject.m_IsAsset || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this)
            {
                Engine.StopCoroutine(routine);
            }
        }
    }
}
