// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. Coroutines: a routine runs
// at once up to its first yield, then resumes after Update: `yield return null` (or anything else) next frame,
// WaitForSeconds after that much game time, a nested IEnumerator or Coroutine when it has finished, an
// AsyncOperation when it is done. They stop with StopCoroutine, when their object is deactivated or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal int m_ResumeFrame;
        internal double m_ResumeTime = double.NegativeInfinity;

        internal Coroutine()
        {
        }
    }

    // A scene load started by SceneManager.LoadSceneAsync.
    public class AsyncOperation : YieldInstruction
    {
        internal readonly string m_SceneName;
        internal int m_Steps;
        internal float m_Progress;

        internal AsyncOperation(string sceneName)
        {
            m_SceneName = sceneName;
        }

        // Rises by 0.1 a frame to 0.9, where it waits for allowSceneActivation; 1 once the scene is active.
        public float progress
        {
            get { return m_Progress; }
        }

        public bool allowSceneActivation { get; set; } = true;
    }

    internal static partial class Engine
    {
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Routine = routine;
            if (owner.m_Coroutines == null)
            {
                owner.m_Coroutines = new List<Coroutine>();
            }
            owner.m_Coroutines.Add(co);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co.m_Done)
            {
                return;
            }
            co.m_Done = true;
            co.m_Owner.m_Coroutines?.Remove(co);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            if (owner.m_Coroutines == null)
            {
                return;
            }
            foreach (Coroutine co in owner.m_Coroutines)
            {
                co.m_Done = true;
            }
            owner.m_Coroutines.Clear();
        }

        private static void StepCoroutines()
        {
            int count = s_Coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine co = s_Coroutines[i];
                if (co.m_Done || FrameCount < co.m_ResumeFrame || GameTime + 1e-6 < co.m_ResumeTime)
                {
                    continue;
                }
                co.m_ResumeTime = double.NegativeInfinity;
                Advance(co);
            }
        }

        // Runs the routine to its next yield: null waits a frame, WaitForSeconds that much game time.
        private static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                StopCoroutine(co);
                return;
            }
            co.m_ResumeFrame = FrameCount + 1;
            if (co.m_Routine.Current is WaitForSeconds wait)
            {
                co.m_ResumeTime = GameTime + wait.m_Seconds;
            }
        }

        private static void ResetCoroutines()
        {
            foreach (Coroutine co in s_Coroutines)
            {
                co.m_Done = true;
            }
            s_Coroutines.Clear();
        }
    }
}
