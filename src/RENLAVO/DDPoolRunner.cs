using System.Collections.Generic;
using UnityEngine;

namespace RENLAVO
{
    /// <summary>
    /// The hidden DontDestroyOnLoad object that holds DDPool's state: free instances, playing particle
    /// systems, the sound and music AudioSources and the on/off switches. Made on first use and made
    /// again when found destroyed.
    /// </summary>
    public class DDPoolRunner : MonoBehaviour
    {
        static DDPoolRunner sInstance;

        internal Dictionary<GameObject, string> mNameOf = new Dictionary<GameObject, string>();
        internal Dictionary<string, List<GameObject>> mFree = new Dictionary<string, List<GameObject>>();
        internal List<ParticleSystem> mPlaying = new List<ParticleSystem>();
        internal List<AudioSource> mSounds = new List<AudioSource>();
        internal AudioSource mMusic;
        internal bool mAudioEnabled = true;
        internal bool mMusicEnabled = true;

        public static DDPoolRunner Get()
        {
            if (sInstance == null)
            {
                GameObject go = new GameObject("DDPoolRunner");
                DontDestroyOnLoad(go);
                sInstance = go.AddComponent<DDPoolRunner>();
            }
            return sInstance;
        }

        /// <summary>
        /// 粒子播完自动回收: a spawned particle system goes back to the pool once it stops playing.
        /// </summary>
        void Update()
        {
            List<ParticleSystem> snapshot = new List<ParticleSystem>(mPlaying);
            foreach (ParticleSystem ps in snapshot)
            {
                if (ps == null)
                    mPlaying.Remove(ps);
                else if (!ps.isPlaying)
                    DDPool.Despawn(ps.transform);
            }
        }
    }
}
