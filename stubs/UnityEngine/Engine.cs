// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. The player loop: live
// objects, message dispatch, deferred destruction, scene loading and the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static partial class Engine
    {
        // Live root GameObjects (no assets), in the order they became roots.
        private static readonly List<GameObject> s_Roots = new List<GameObject>();

        // Live MonoBehaviours in creation order; destroyed ones are dropped at the end of the frame.
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        internal static readonly List<Camera> s_Cameras = new List<Camera>();
        private static readonly List<ScriptableObject> s_ClonedAssets = new List<ScriptableObject>();
        private static readonly List<KeyValuePair<Object, double>> s_PendingDestroys = new List<KeyValuePair<Object, double>>();

        private static readonly Dictionary<string, Action> s_SceneBuilders = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
        private static int s_NextSceneHandle;
        private static SceneData s_ActiveScene;
        private static SceneData s_DontDestroyScene;
        private static string s_PendingScene;
        private static AsyncOperation s_PendingOperation;

        // While a scene's build runs: its MonoBehaviours, whose Awake wait until the build returns.
        private static int s_BuildDepth;
        private static List<MonoBehaviour> s_BuildList;
        private static bool s_Loading;

        internal static bool BuildingAssets;
        internal static bool InFrame;
        internal static bool InFixedStep;

        // Clock: seconds as doubles so long runs do not drift.
        internal static double GameTime;
        internal static double FixedTime;
        internal static double UnscaledTime;
        internal static float DeltaTime;
        internal static float FixedDeltaTime = 0.02f;
        internal static int FrameCount;
        /// <summary>
        /// The clock advances by this fixed step every frame, so deltaTime is always FrameStep.
        /// Unity instead measures the real time between frames.
        /// </summary>
        internal static float FrameStep = 0.02f;
        /// <summary>
        /// The screen size stays at 720 by 1280 unless it is set. Unity reports the actual display
        /// or window size.
        /// </summary>
        internal static int ScreenWidth = 720;
        internal static int ScreenHeight = 1280;

        static Engine()
        {
            s_DontDestroyScene = new SceneData("DontDestroyOnLoad", ++s_NextSceneHandle);
            s_ActiveScene = new SceneData("Untitled", ++s_NextSceneHandle);
        }

        internal static SceneData ActiveSceneData
        {
            get { return s_ActiveScene; }
        }

        // ---------------------------------------------------------------- registration

        internal static void AddRoot(GameObject go, SceneData scene)
        {
            go.m_Scene = scene;
            go.m_InRoots = true;
            s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            s_Roots.Remove(go);
            go.m_InRoots = false;
        }

        // A component joined a live GameObject.
        internal static void Register(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                s_Behaviours.Add(behaviour);
                if (s_BuildDepth > 0)
                {
                    s_BuildList.Add(behaviour);
                }
            }
            else if (component is Collider2D collider)
            {
                s_Colliders.Add(collider);
            }
            else if (component is Rigidbody body)
            {
                s_Bodies.Add(body);
            }
            else if (component is Camera camera)
            {
                s_Cameras.Add(camera);
            }
        }

        internal static void TrackClonedAsset(ScriptableObject asset)
        {
            s_ClonedAssets.Add(asset);
        }

        // Every live GameObject: roots in order, each followed by its children depth first in sibling order.
        internal static List<GameObject> AllGameObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in s_Roots)
            {
                AddTree(root.m_Transform, all);
            }
            return all;
        }

        private static void AddTree(Transform t, List<GameObject> all)
        {
            all.Add(t.m_GameObject);
            foreach (Transform child in t.m_Children)
            {
                AddTree(child, all);
            }
        }

        // ---------------------------------------------------------------- messages

        internal static void Send(Action<MonoBehaviour> message, MonoBehaviour target)
        {
            if (message == null)
            {
                return;
            }
            try
            {
                message(target);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Send(Action<MonoBehaviour, Collider2D> message, MonoBehaviour target, Collider2D other)
        {
            if (message == null)
            {
                return;
            }
            try
            {
                message(target, other);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Awake the first time; if enabled, Start is queued. Nothing for assets, nor while a
        // scene is being built (the build's list is run afterwards).
        internal static void EnsureAwakeAndEnable(MonoBehaviour b)
        {
            if (b.m_Destroyed || b.m_GameObject.m_IsAsset || (s_BuildDepth > 0 && !b.m_Awoken))
            {
                return;
            }
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Send(b.Messages.Awake, b);
                if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (b.m_Enabled && !b.m_OnEnableCalled)
            {
                // This stub sends no OnEnable message. It only sets the flag and queues Start.
                // Unity calls OnEnable right after Awake on an enabled behaviour whose GameObject
                // is active.
                b.m_OnEnableCalled = true;
                QueueStart(b);
            }
        }

        private static void QueueStart(MonoBehaviour b)
        {
            if (!b.m_Started && !b.m_StartQueued)
            {
                b.m_StartQueued = true;
                s_StartQueue.Add(b);
            }
        }

        internal static void OnEnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b == null || b.m_GameObject == null || b.m_GameObject.m_IsAsset)
            {
                return;
            }
            if (b.m_Enabled)
            {
                if (b.m_Awoken && !b.m_OnEnableCalled && b.m_GameObject.activeInHierarchy)
                {
                    b.m_OnEnableCalled = true;
                    QueueStart(b);
                }
            }
            else if (b.m_OnEnableCalled)
            {
                // Disabling only clears the flag here. Unity also sends OnDisable to the behaviour
                // at this point.
                b.m_OnEnableCalled = false;
            }
        }

        // go became active in the hierarchy: Awake below it, where active, and Start queued.
        internal static void Activate(GameObject go)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            CollectBehaviours(go.m_Transform, list, true);
            foreach (MonoBehaviour b in list)
            {
                if (!b.m_Destroyed && b.m_GameObject.activeInHierarchy)
                {
                    EnsureAwakeAndEnable(b);
                }
            }
        }

        // go became inactive in the hierarchy: its coroutines below it stop.
        internal static void Deactivate(GameObject go)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            CollectBehaviours(go.m_Transform, list, true);
            foreach (MonoBehaviour b in list)
            {
                // Deactivation sends no OnDisable to these behaviours. Unity calls OnDisable on
                // each enabled one when its GameObject leaves the active hierarchy.
                b.m_OnEnableCalled = false;
                StopAllCoroutines(b);
            }
        }

        // The MonoBehaviours under t (t itself always), skipping objects that are inactive themselves.
        private static void CollectBehaviours(Transform t, List<MonoBehaviour> list, bool top)
        {
            if (!top && !t.m_GameObject.m_ActiveSelf)
            {
                return;
            }
            foreach (Component c in t.m_GameObject.m_Components)
            {
                if (c is MonoBehaviour b)
                {
                    list.Add(b);
                }
            }
            foreach (Transform child in t.m_Children)
            {
                CollectBehaviours(child, list, false);
            }
        }

        private static void RunStarts()
        {
            while (s_StartQueue.Count > 0)
            {
                MonoBehaviour[] batch = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (MonoBehaviour b in batch)
                {
                    b.m_StartQueued = false;
                    if (b.m_Destroyed || b.m_Started || !b.m_OnEnableCalled)
                    {
                        continue;
                    }
                    b.m_Started = true;
                    MessageSet messages = b.Messages;
                    if (messages.StartRoutine != null)
                    {
                        System.Collections.IEnumerator routine = null;
                        try
                        {
                            routine = messages.StartRoutine(b);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                        if (routine != null)
                        {
                            b.StartCoroutine(routine);
                        }
                    }
                    else
                    {
                        Send(messages.Start, b);
                    }
                }
            }
        }

        private static void RunMessage(Func<MessageSet, Action<MonoBehaviour>> select)
        {
            int count = s_Behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour b = s_Behaviours[i];
                if (b.m_OnEnableCalled && b.m_Started)
                {
                    Send(select(b.Messages), b);
                }
            }
        }

        private static readonly Func<MessageSet, Action<MonoBehaviour>> s_FixedUpdate = m => m.FixedUpdate;
        private static readonly Func<MessageSet, Action<MonoBehaviour>> s_Update = m => m.Update;

        // ---------------------------------------------------------------- destruction

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if ((object)obj == null || obj.m_Destroyed)
            {
                return;
            }
            s_PendingDestroys.Add(new KeyValuePair<Object, double>(obj, GameTime + Math.Max(0f, delay)));
        }

        private static void ProcessDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<Object> due = new List<Object>();
                for (int i = 0; i < s_PendingDestroys.Count; i++)
                {
                    if (s_PendingDestroys[i].Value <= GameTime + 1e-6)
                    {
                        due.Add(s_PendingDestroys[i].Key);
                        s_PendingDestroys.RemoveAt(i);
                        i--;
                    }
                }
                if (due.Count == 0)
                {
                    return;
                }
                foreach (Object obj in due)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform t)
            {
                Debug.LogError("Can't destroy Transform component of '" + t.name + "'. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        private static readonly HashSet<GameObject> s_BeingDestroyed = new HashSet<GameObject>();

        private static void DestroyGameObject(GameObject go)
        {
            if (!s_BeingDestroyed.Add(go))
            {
                return;
            }
            try
            {
                if (!go.m_IsAsset)
                {
                    List<MonoBehaviour> list = new List<MonoBehaviour>();
                    CollectAllBehaviours(go.m_Transform, list);
                    foreach (MonoBehaviour b in list)
                    {
                        // The tree's behaviours go straight to OnDestroy. Unity first sends
                        // OnDisable to the enabled ones and then sends OnDestroy.
                        b.m_OnEnableCalled = false;
                    }
                    foreach (MonoBehaviour b in list)
                    {
                        if (b.m_Awoken && !b.m_Destroyed)
                        {
                            Send(b.Messages.OnDestroy, b);
                        }
                    }
                }
                Transform t = go.m_Transform;
                if (t.m_Parent != null)
                {
                    t.m_Parent.m_Children.Remove(t);
                    t.m_Parent = null;
                }
                else if (go.m_InRoots)
                {
                    RemoveRoot(go);
                }
                MarkDestroyed(t);
            }
            finally
            {
                s_BeingDestroyed.Remove(go);
            }
        }

        private static void CollectAllBehaviours(Transform t, List<MonoBehaviour> list)
        {
            foreach (Component c in t.m_GameObject.m_Components)
            {
                if (c is MonoBehaviour b)
                {
                    list.Add(b);
                }
            }
            foreach (Transform child in t.m_Children)
            {
                CollectAllBehaviours(child, list);
            }
        }

        // No messages: flags the tree destroyed and stops its coroutines.
        private static void MarkDestroyed(Transform t)
        {
            GameObject go = t.m_GameObject;
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour b)
                {
                    b.m_OnEnableCalled = false;
                    StopAllCoroutines(b);
                }
            }
            foreach (Transform child in t.m_Children)
            {
                MarkDestroyed(child);
            }
        }

        private static void DestroyComponent(Component c)
        {
            GameObject go = c.m_GameObject;
            if (c is MonoBehaviour b && go != null && !go.m_IsAsset)
            {
                b.m_OnEnableCalled = false;
                if (b.m_Awoken && !b.m_Destroyed)
                {
                    Send(b.Messages.OnDestroy, b);
                }
                StopAllCoroutines(b);
            }
            if (go != null)
            {
                go.m_Components.Remove(c);
            }
            c.m_Destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component component)
            {
                go = component.m_GameObject;
            }
            if (go == null || go.m_IsAsset)
            {
                return;
            }
            if (go.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_Scene = s_DontDestroyScene;
        }

        // ---------------------------------------------------------------- scenes

        internal static void RegisterScene(string name, Action build)
        {
            s_SceneBuilders[name] = build;
        }

        internal static bool HasScene(string name)
        {
            return name != null && s_SceneBuilders.ContainsKey(name);
        }

        // From the host (outside a frame) the load happens at once; from game code at the end of the frame.
        internal static void RequestLoad(string name)
        {
            if (!HasScene(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            if (!InFrame && !s_Loading)
            {
                LoadSceneNow(name);
                return;
            }
            s_PendingScene = name;
            s_PendingOperation = null;
        }

        internal static AsyncOperation RequestLoadAsync(string name)
        {
            if (!HasScene(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return null;
            }
            s_PendingOperation = new AsyncOperation(name);
            s_PendingScene = null;
            return s_PendingOperation;
        }

        private static void ProcessSceneLoad()
        {
            AsyncOperation op = s_PendingOperation;
            if (op != null)
            {
                // Progress here climbs by 0.1 a frame and holds at 0.9 after nine frames, whatever
                // the scene holds. For example, it is 0.3 after three frames. In Unity, progress
                // follows the real loading work.
                if (op.m_Steps < 9)
                {
                    op.m_Steps++;
                    op.m_Progress = op.m_Steps >= 9 ? 0.9f : op.m_Steps * 0.1f;
                }
                else if (op.allowSceneActivation)
                {
                    s_PendingOperation = null;
                    LoadSceneNow(op.m_SceneName);
                    op.m_Progress = 1f;
                }
            }
            else if (s_PendingScene != null)
            {
                string name = s_PendingScene;
                s_PendingScene = null;
                LoadSceneNow(name);
            }
        }

        // Destroys every object outside the DontDestroyOnLoad scene (with OnDestroy), builds the
        // new scene, then runs Awake for its active objects in creation order.
        private static void LoadSceneNow(string name)
        {
            Action build = s_SceneBuilders[name];
            s_Loading = true;
            try
            {
                foreach (GameObject root in s_Roots.ToArray())
                {
                    if (root.m_Scene != s_DontDestroyScene)
                    {
                        DestroyNow(root);
                    }
                }
                s_ActiveScene.loaded = false;
                s_ActiveScene = new SceneData(name, ++s_NextSceneHandle);
                // An exception from the host's build code is not a game message: it propagates.
                s_BuildDepth++;
                s_BuildList = new List<MonoBehaviour>();
                List<MonoBehaviour> built = s_BuildList;
                try
                {
                    build();
                }
                finally
                {
                    s_BuildDepth--;
                    s_BuildList = null;
                }
                foreach (MonoBehaviour b in built)
                {
                    if (!b.m_Destroyed && b.m_GameObject.activeInHierarchy)
                    {
                        EnsureAwakeAndEnable(b);
                    }
                }
            }
            finally
            {
                s_Loading = false;
            }
        }

        internal static void MoveToScene(GameObject go, SceneData scene)
        {
            if (go == null || scene == null)
            {
                Debug.LogError("MoveGameObjectToScene: the object or the scene is not valid.");
                return;
            }
            if (go.m_Transform.m_Parent != null)
            {
                Debug.LogError("MoveGameObjectToScene: only root GameObjects can be moved to another scene.");
                return;
            }
            if (!go.m_IsAsset)
            {
                go.m_Scene = scene;
            }
        }

        // ---------------------------------------------------------------- frame

        internal static void Frame()
        {
            if (InFrame)
            {
                throw new InvalidOperationException("HeadlessPlayer.Frame() was called from inside a frame.");
            }
            InFrame = true;
            try
            {
                FrameCount++;
                UnscaledTime += FrameStep;
                DeltaTime = FrameStep;
                GameTime += DeltaTime;
                Input.BeginFrame();
                RunStarts();
                // The catch-up loop has no upper bound per frame. Unity caps it through
                // Time.maximumDeltaTime. For example, with FrameStep 0.05 and FixedDeltaTime 0.02,
                // the first frame runs two steps (0.02 and 0.04) and the second runs three (0.06,
                // 0.08 and 0.10, which the 1e-7 margin lets in).
                while (FixedTime + FixedDeltaTime <= GameTime + 1e-7)
                {
                    FixedTime += FixedDeltaTime;
                    InFixedStep = true;
                    RunMessage(s_FixedUpdate);
                    StepBodies();
                    TriggerPass();
                    InFixedStep = false;
                }
                RunStarts();
                // No LateUpdate pass runs after Update in this frame. Unity calls LateUpdate on
                // every active, enabled behaviour once its Update pass is done.
                RunMessage(s_Update);
                StepCoroutines();
                ProcessDestroys();
                ProcessSceneLoad();
                Compact();
            }
            finally
            {
                InFrame = false;
                InFixedStep = false;
            }
        }

        private static void Compact()
        {
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            s_Bodies.RemoveAll(b => b.m_Destroyed);
            s_Cameras.RemoveAll(c => c.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (!b.m_Destroyed && b.m_Awoken)
                {
                    Send(b.Messages.OnApplicationQuit, b);
                }
            }
            PlayerPrefs.Save();
        }

        // Back to a blank player: every live object destroyed without messages, nothing registered, clock at 0.
        internal static void Reset()
        {
            foreach (GameObject root in s_Roots)
            {
                MarkDestroyed(root.m_Transform);
                root.m_InRoots = false;
            }
            foreach (ScriptableObject asset in s_ClonedAssets)
            {
                asset.m_Destroyed = true;
            }
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_StartQueue.Clear();
            s_Cameras.Clear();
            s_ClonedAssets.Clear();
            s_PendingDestroys.Clear();
            s_SceneBuilders.Clear();
            s_Resources.Clear();
            ResetCoroutines();
            ResetPhysics();
            s_PendingScene = null;
            s_PendingOperation = null;
            s_BuildDepth = 0;
            s_BuildList = null;
            s_Loading = false;
            BuildingAssets = false;
            s_DontDestroyScene = new SceneData("DontDestroyOnLoad", ++s_NextSceneHandle);
            s_ActiveScene = new SceneData("Untitled", ++s_NextSceneHandle);
            GameTime = 0;
            FixedTime = 0;
            UnscaledTime = 0;
            DeltaTime = 0;
            FixedDeltaTime = 0.02f;
            FrameCount = 0;
            FrameStep = 0.02f;
            ScreenWidth = 720;
            ScreenHeight = 1280;
            Input.Reset();
            PlayerPrefs.Reset();
            Random.InitState(Random.DefaultSeed);
        }
    }
}
