// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. Particles and sound.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        // Unity's defaults for a new system: 5 seconds, looping.
        [SerializeField] internal float m_Duration = 5f;
        [SerializeField] internal bool m_Loop = true;
        private bool m_Playing;
        private float m_StartTime;

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public float duration
            {
                get { return m_System.m_Duration; }
                set { m_System.m_Duration = value; }
            }

            public bool loop
            {
                get { return m_System.m_Loop; }
                set { m_System.m_Loop = value; }
            }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        // True from Play until the duration has passed (never ends while looping) or Stop.
        public bool isPlaying
        {
            get { return m_Playing && (m_Loop || Time.time - m_StartTime < m_Duration); }
        }

        // Plays this system and the active ones below it (on an inactive object nothing plays); one that is
        // already playing carries on.
        public void Play()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
            {
                system.PlaySelf();
            }
        }

        // Stops this system and all below it, inactive ones too.
        public void Stop()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
            {
                system.m_Playing = false;
            }
        }

        private void PlaySelf()
        {
            if (!isPlaying)
            {
                m_Playing = true;
                m_StartTime = Time.time;
            }
        }
    }

    public sealed class AudioClip : Object
    {
        private readonly float m_Length;

        internal AudioClip(string name, float length)
        {
            this.name = name;
            m_Length = length;
        }

        public float length
        {
            get { return m_Length; }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] internal AudioClip m_Clip;
        [SerializeField] internal bool m_Loop;
        [SerializeField] internal bool m_Mute;
        private bool m_Playing;
        private float m_StartTime;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        // True from Play until the clip's length has passed (never ends while looping) or Stop.
        public bool isPlaying
        {
            get { return m_Playing && m_Clip != null && (m_Loop || Time.time - m_StartTime < m_Clip.length); }
        }

        // Starts the clip from the beginning, also when it is already playing; without a clip it does nothing.
        public void Play()
        {
            m_Playing = m_Clip != null;
            m_StartTime = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
