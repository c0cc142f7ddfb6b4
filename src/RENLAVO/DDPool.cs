using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RENLAVO
{
    /// <summary>
    /// 对象池与声音. Prefabs come from Resources "Pool/name" (a particle prefab's root holds the
    /// ParticleSystem), clips from "Sound/name". Despawned instances are reused; destroyed ones skipped.
    /// </summary>
    public static class DDPool
    {
        /// <summary>
        /// A free (despawned) instance of the prefab, or a new one, moved into scene and activated.
        /// Null, with a log line, when there is no such prefab.
        /// </summary>
        public static GameObject SpawnGO(Scene scene, string name)
        {
            DDPoolRunner runner = DDPoolRunner.Get();
            GameObject go = TakeFree(runner, name);
            if (go == null)
            {
                GameObject prefab = DDResourcesDD.Load<GameObject>("Pool/" + name);
                if (prefab == null)
                {
                    DDLog.Log("DDPool: no prefab", name);
                    return null;
                }
                go = Object.Instantiate(prefab);
                runner.mNameOf[go] = name;
            }
            if (go.transform.parent != null)
                go.transform.SetParent(null);
            SceneManager.MoveGameObjectToScene(go, scene);
            go.SetActive(true);
            return go;
        }

        /// <summary>
        /// Spawns and plays the particle system; it returns to the pool by itself when it stops.
        /// </summary>
        public static ParticleSystem SpawnPS(Scene scene, string name)
        {
            GameObject go = SpawnGO(scene, name);
            if (go == null)
                return null;
            ParticleSystem ps = go.GetComponent<ParticleSystem>();
            ps.Play();
            DDPoolRunner.Get().mPlaying.Add(ps);
            return ps;
        }

        /// <summary>
        /// Plays the clip once on a free AudioSource of the pool, muted while audio is disabled.
        /// </summary>
        public static AudioSource SpawnAS(string name)
        {
            AudioClip clip = DDResourcesDD.Load<AudioClip>("Sound/" + name);
            if (clip == null)
            {
                DDLog.Log("DDPool: no clip", name);
                return null;
            }
            DDPoolRunner runner = DDPoolRunner.Get();
            AudioSource source = null;
            foreach (AudioSource s in runner.mSounds)
            {
                if (!s.isPlaying)
                {
                    source = s;
                    break;
                }
            }
            if (source == null)
            {
                source = runner.gameObject.AddComponent<AudioSource>();
                runner.mSounds.Add(source);
            }
            source.clip = clip;
            source.loop = false;
            source.mute = !runner.mAudioEnabled;
            source.Play();
            return source;
        }

        /// <summary>
        /// Deactivates the object and makes it free for the next spawn of its name. Twice is harmless.
        /// </summary>
        public static void Despawn(Transform t)
        {
            if (t == null)
                return;
            DDPoolRunner runner = DDPoolRunner.Get();
            GameObject go = t.gameObject;
            go.SetActive(false);
            ParticleSystem ps = go.GetComponent<ParticleSystem>();
            if (ps != null)
                runner.mPlaying.Remove(ps);
            string name;
            if (!runner.mNameOf.TryGetValue(go, out name))
                return;
            if (!runner.mFree.ContainsKey(name))
                runner.mFree[name] = new List<GameObject>();
            if (!runner.mFree[name].Contains(go))
                runner.mFree[name].Add(go);
        }

        /// <summary>
        /// 背景音乐: switches the one music track. The same track keeps playing unless restart.
        /// Muted while music is disabled; SetMusicEnabled(true) makes it audible.
        /// </summary>
        public static void PlayMusic(string name, bool loop = true, bool restart = false)
        {
            AudioClip clip = DDResourcesDD.Load<AudioClip>("Sound/" + name);
            if (clip == null)
            {
                DDLog.Log("DDPool: no clip", name);
                return;
            }
            DDPoolRunner runner = DDPoolRunner.Get();
            if (runner.mMusic == null)
                runner.mMusic = runner.gameObject.AddComponent<AudioSource>();
            AudioSource music = runner.mMusic;
            music.loop = loop;
            music.mute = !runner.mMusicEnabled;
            if (music.clip == clip && music.isPlaying && !restart)
                return;
            music.Stop();
            music.clip = clip;
            music.Play();
        }

        public static void SetAudioEnabled(bool enabled)
        {
            DDPoolRunner runner = DDPoolRunner.Get();
            runner.mAudioEnabled = enabled;
            foreach (AudioSource s in runner.mSounds)
                s.mute = !enabled;
        }

        public static void SetMusicEnabled(bool enabled)
        {
            DDPoolRunner runner = DDPoolRunner.Get();
            runner.mMusicEnabled = enabled;
            if (runner.mMusic != null)
                runner.mMusic.mute = !enabled;
        }

        static GameObject TakeFree(DDPoolRunner runner, string name)
        {
            List<GameObject> free;
            if (!runner.mFree.TryGetValue(name, out free))
                return null;
            while (free.Count > 0)
            {
                GameObject go = free[free.Count - 1];
                free.RemoveAt(free.Count - 1);
                // 跳过已销毁的 (e.g. an effect destroyed with its fish) or ones reactivated elsewhere.
                if (go != null && !go.activeSelf)
                    return go;
            }
            return null;
        }
    }
}
