using System;
using System.Collections.Generic;
using UnityEngine;

namespace RENLAVO
{
    /// <summary>
    /// The hidden DontDestroyOnLoad object that runs DDDelay's and _DDDelayExtention's delays, so they
    /// outlive scene loads. Made on first use and made again when found destroyed.
    /// </summary>
    public class DDDelayRunner : MonoBehaviour
    {
        class Entry
        {
            public bool hasOwner;
            public UnityEngine.Object owner;
            public string name;
            public float left;
            public float interval;
            public bool repeat;
            public Action action;
            public int frame;
            public bool dead;
        }

        static DDDelayRunner sInstance;

        List<Entry> mEntries = new List<Entry>();

        public static DDDelayRunner Get()
        {
            if (sInstance == null)
            {
                GameObject go = new GameObject("DDDelayRunner");
                DontDestroyOnLoad(go);
                sInstance = go.AddComponent<DDDelayRunner>();
            }
            return sInstance;
        }

        /// <summary>
        /// owner null: a global delay. name null: unnamed; a named one replaces the owner's entry of that name.
        /// </summary>
        public void Add(UnityEngine.Object owner, string name, float seconds, bool repeat, Action action)
        {
            if (name != null)
                Kill(owner, name);
            mEntries.Add(new Entry
            {
                hasOwner = !ReferenceEquals(owner, null),
                owner = owner,
                name = name,
                left = seconds,
                interval = seconds,
                repeat = repeat,
                action = action,
                frame = Time.frameCount,
            });
        }

        public bool Contains(UnityEngine.Object owner, string name)
        {
            foreach (Entry e in mEntries)
            {
                if (!e.dead && e.name == name && ReferenceEquals(e.owner, owner) && !(e.hasOwner && e.owner == null))
                    return true;
            }
            return false;
        }

        public void Kill(UnityEngine.Object owner, string name)
        {
            foreach (Entry e in mEntries)
            {
                if (e.name == name && ReferenceEquals(e.owner, owner))
                    e.dead = true;
            }
            mEntries.RemoveAll(e => e.dead);
        }

        void Update()
        {
            float dt = Time.deltaTime;
            // A snapshot, so callbacks may add or kill delays; new ones start counting next frame.
            List<Entry> snapshot = new List<Entry>(mEntries);
            foreach (Entry e in snapshot)
            {
                if (e.dead || e.frame == Time.frameCount)
                    continue;
                // 所有者已销毁: dropped. An owner that is only inactive keeps its delays.
                if (e.hasOwner && e.owner == null)
                {
                    e.dead = true;
                    continue;
                }
                e.left -= dt;
                if (e.left > 0)
                    continue;
                if (e.repeat)
                    e.left += e.interval;
                else
                    e.dead = true;
                e.action();
            }
            mEntries.RemoveAll(x => x.dead);
        }
    }
}
