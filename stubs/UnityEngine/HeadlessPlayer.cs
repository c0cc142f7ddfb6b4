// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. The host-facing class (not
// a Unity name): the host program and the tests load scenes, register resources, run frames and give input
// through it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static partial class HeadlessPlayer
    {
        private static TextWriter s_Log = Console.Error;

        // Destroys every live object (DontDestroyOnLoad ones too, without messages) and every ScriptableObject
        // made by Instantiate; forgets scenes, resources, PlayerPrefs (and PrefsPath), input and cameras; sets
        // the clock to 0, Random to its default seed, the frame step, screen and BuildingAssets to their defaults.
        // Assets the host made (prefabs, `new` ScriptableObjects, sprites) stay usable.
        public static void Reset()
        {
            Engine.Reset();
        }

        // build makes the scene's root objects. While it runs, new objects belong to that scene and no
        // messages run; afterwards Awake runs for its active objects in creation order, and Start
        // before each one's first Update. Load with SceneManager.LoadScene (at once when called between frames).
        public static void RegisterScene(string name, Action build)
        {
            Engine.RegisterScene(name, build);
        }

        // What Resources.Load<T>(path) answers.
        public static void RegisterResource(string path, Object asset)
        {
            Engine.s_Resources[path] = asset;
        }

        // While true every new GameObject (and all it gets) is an asset, i.e. a prefab: in no scene, no
        // messages, no updates or physics, not in AllGameObjects. Instantiate of it makes a live copy.
        public static bool BuildingAssets
        {
            get { return Engine.BuildingAssets; }
            set { Engine.BuildingAssets = value; }
        }

        // Setting it forgets the PlayerPrefs in memory and loads that file if it exists; PlayerPrefs.Save() and
        // Quit() write it.
        public static string PrefsPath
        {
            get { return PlayerPrefs.s_Path; }
            set { PlayerPrefs.Load(value); }
        }

        // Screen size in pixels (default 720x1280).
        public static void SetScreen(int width, int height)
        {
            Engine.ScreenWidth = width;
            Engine.ScreenHeight = height;
        }

        // One frame: the clock advances by the frame step; this frame's input; pending Starts; FixedUpdate, 3D bodies
        // and the 2D trigger pass for each fixed step due; Starts again; Update; coroutines; then the
        // Destroys due and a pending scene load or activation.
        public static void Frame()
        {
            Engine.Frame();
        }

        // Frames until that much simulated (unscaled) time has passed.
        public static void RunSeconds(float seconds)
        {
            double end = Engine.UnscaledTime + seconds;
            while (Engine.UnscaledTime < end - 1e-6)
            {
                Engine.Frame();
            }
        }

        // Screen pixels, origin bottom-left; the effects show in the next frame run.
        public static void TouchDown(float x, float y)
        {
            Input.HostTouchDown(x, y);
        }

        public static void TouchMove(float x, float y)
        {
            Input.HostTouchMove(x, y);
        }

        public static void TouchUp()
        {
            Input.HostTouchUp();
        }

        public static void PressKey(KeyCode key)
        {
            Input.HostPressKey(key);
        }

        // OnApplicationQuit to every live MonoBehaviour, then PlayerPrefs.Save().
        public static void Quit()
        {
            Engine.Quit();
        }

        // Every live (not destroyed, not asset) GameObject, active or not: roots in creation order, each
        // followed by its children depth first in sibling order.
        public static IEnumerable<GameObject> AllGameObjects()
        {
            return Engine.AllGameObjects();
        }

        // Where Debug.Log writes (default Console.Error); message exceptions are logged here too.
        public static TextWriter Log
        {
            get { return s_Log; }
            set { s_Log = value; }
        }

        // An audio asset (AudioClip has no public constructor).
        public static AudioClip NewClip(string name, float seconds)
        {
            return new AudioClip(name, seconds);
        }
    }
}
