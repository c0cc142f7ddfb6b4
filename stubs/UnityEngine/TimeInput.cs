// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. The simulated clock and the
// input the host gives (one touch, mirrored as mouse button 0, and key presses).
using System.Collections.Generic;

namespace UnityEngine
{
    // Game time advances by the frame step (0.02 s) per frame; inside FixedUpdate time and
    // deltaTime are the fixed step's.
    public static class Time
    {
        public static float time
        {
            get { return (float)(Engine.InFixedStep ? Engine.FixedTime : Engine.GameTime); }
        }

        public static float deltaTime
        {
            get { return Engine.InFixedStep ? Engine.FixedDeltaTime : Engine.DeltaTime; }
        }

        public static float fixedDeltaTime
        {
            get { return Engine.FixedDeltaTime; }
        }

        // Simulated too: the unscaled clock.
        public static float realtimeSinceStartup
        {
            get { return (float)Engine.UnscaledTime; }
        }

        public static int frameCount
        {
            get { return Engine.FrameCount; }
        }
    }

    /// <summary>
    /// Unity also has Canceled, a member this stub does not define or produce.
    /// </summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
    }

    public struct Touch
    {
        /// <summary>
        /// This stub keeps only the phase; Unity's Touch also carries position, deltaPosition and
        /// fingerId. Here the touch position can only be read through mousePosition.
        /// </summary>
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
    }

    // What the host did between two frames shows in the next frame: a press gives one frame with Began
    // (and GetMouseButtonDown(0)), then Moved/Stationary frames while held; a release gives one frame with
    // Ended (and GetMouseButtonUp(0)), then no touch. A key press is down for exactly one frame.
    public static class Input
    {
        private static bool s_PendingDown;
        private static bool s_PendingUp;
        private static Vector2 s_HostPosition;
        private static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();

        private static bool s_Touching;
        private static bool s_HasTouch;
        private static Touch s_Touch;
        private static Vector2 s_LastPosition;
        private static bool s_MouseDown;
        private static bool s_MouseUp;
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

        public static int touchCount
        {
            get { return s_HasTouch ? 1 : 0; }
        }

        public static Touch[] touches
        {
            get { return s_HasTouch ? new[] { s_Touch } : new Touch[0]; }
        }

        // Pixels, origin bottom-left; stays where the last touch was.
        public static Vector3 mousePosition
        {
            get { return new Vector3(s_LastPosition.x, s_LastPosition.y, 0f); }
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 ever reports a press here, because the host's single touch is mirrored
            // to it; Unity also reports buttons 1 and 2 from a real mouse.
            return button == 0 && s_MouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_MouseUp;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        internal static void HostTouchDown(float x, float y)
        {
            s_PendingDown = true;
            s_PendingUp = false;
            s_HostPosition = new Vector2(x, y);
        }

        internal static void HostTouchMove(float x, float y)
        {
            s_HostPosition = new Vector2(x, y);
        }

        internal static void HostTouchUp()
        {
            if (s_Touching || s_PendingDown)
            {
                s_PendingUp = true;
            }
        }

        internal static void HostPressKey(KeyCode key)
        {
            s_PendingKeys.Add(key);
        }

        internal static void BeginFrame()
        {
            s_MouseDown = false;
            s_MouseUp = false;
            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
            Vector2 previous = s_LastPosition;
            if (s_PendingDown)
            {
                s_PendingDown = false;
                s_Touching = true;
                s_HasTouch = true;
                s_MouseDown = true;
                s_LastPosition = s_HostPosition;
                s_Touch = new Touch { phase = TouchPhase.Began };
            }
            else if (s_Touching && s_PendingUp)
            {
                s_PendingUp = false;
                s_Touching = false;
                s_MouseUp = true;
                s_LastPosition = s_HostPosition;
                s_Touch = new Touch { phase = TouchPhase.Ended };
            }
            else if (s_Touching)
            {
                s_LastPosition = s_HostPosition;
                Vector2 delta = s_HostPosition - previous;
                TouchPhase phase = delta.x != 0f || delta.y != 0f ? TouchPhase.Moved : TouchPhase.Stationary;
                s_Touch = new Touch { phase = phase };
            }
            else
            {
                s_HasTouch = false;
            }
        }

        internal static void Reset()
        {
            s_PendingDown = false;
            s_PendingUp = false;
            s_HostPosition = Vector2.zero;
            s_PendingKeys.Clear();
            s_Touching = false;
            s_HasTouch = false;
            s_Touch = default(Touch);
            s_LastPosition = Vector2.zero;
            s_MouseDown = false;
            s_MouseUp = false;
            s_KeysDown.Clear();
        }
    }
}
