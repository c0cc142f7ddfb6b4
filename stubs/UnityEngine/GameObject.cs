// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. A GameObject holds a
// Transform (always its first component) and other components; it is active or not, and lives in a scene
// (or is an asset, i.e. a prefab, in none).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal string m_Tag = "Untagged";

        // A prefab made while HeadlessPlayer.BuildingAssets was on: no scene, no messages.
        internal bool m_IsAsset;

        // The scene of a root object (children take their root's); m_InRoots while listed as a live root.
        internal SceneData m_Scene;
        internal bool m_InRoots;

        public GameObject(string name)
            : this(name, false, Engine.BuildingAssets)
        {
            if (!m_IsAsset)
            {
                Engine.AddRoot(this, Engine.ActiveSceneData);
            }
        }

        // A RectTransform among the types becomes the Transform.
        public GameObject(string name, params Type[] components)
            : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, Engine.BuildingAssets)
        {
            if (!m_IsAsset)
            {
                Engine.AddRoot(this, Engine.ActiveSceneData);
            }
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        // Unlisted and without messages: Instantiate places and registers it itself.
        internal GameObject(string name, bool rectTransform, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            Transform transform = rectTransform ? new RectTransform() : new Transform();
            transform.m_GameObject = this;
            m_Transform = transform;
            m_Components.Add(transform);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public Scene scene
        {
            get { return new Scene(RootScene); }
        }

        internal SceneData RootScene
        {
            get
            {
                Transform t = m_Transform;
                while (t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t.m_GameObject.m_Scene;
            }
        }

        // Deactivating stops the coroutines below; activating runs Awake (the first time), and Start comes
        // before the next Update.
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now && !m_IsAsset && !m_Destroyed)
            {
                if (now)
                {
                    Engine.Activate(this);
                }
                else
                {
                    Engine.Deactivate(this);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // AddComponent<RectTransform>() (and of a UI Graphic or a Canvas) swaps the Transform for a RectTransform
        // with the same place in the hierarchy and the same pose. On an active live object Awake runs at
        // once.
        public Component AddComponent(Type componentType)
        {
            if (componentType == null)
            {
                throw new ArgumentNullException(nameof(componentType));
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                {
                    m_Transform.ReplaceWith(new RectTransform());
                }
                return componentType.IsInstanceOfType(m_Transform) ? m_Transform : null;
            }
            // UI graphics and canvases need a RectTransform, as their [RequireComponent] makes Unity add.
            if ((typeof(UI.Graphic).IsAssignableFrom(componentType) || componentType == typeof(Canvas))
                && !(m_Transform is RectTransform))
            {
                m_Transform.ReplaceWith(new RectTransform());
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            if (!m_IsAsset && component is MonoBehaviour behaviour && activeInHierarchy)
            {
                Engine.EnsureAwakeAndEnable(behaviour);
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
            if (!m_IsAsset)
            {
                Engine.Register(component);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            GetComponents(found);
            return found.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
            {
                if (c is T t)
                {
                    results.Add(t);
                }
            }
        }

        // This object first, then its children depth first; only active objects unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(m_Transform, includeInactive || activeInHierarchy, includeInactive, found, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(m_Transform, includeInactive || activeInHierarchy, includeInactive, found, false);
            return found.ToArray();
        }

        private static bool Collect<T>(Transform t, bool active, bool includeInactive, List<T> found, bool firstOnly)
        {
            if (!active)
            {
                return false;
            }
            foreach (Component c in t.m_GameObject.m_Components)
            {
                if (c is T match)
                {
                    found.Add(match);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform child in t.m_Children)
            {
                if (Collect(child, includeInactive || child.m_GameObject.m_ActiveSelf, includeInactive, found, firstOnly))
                {
                    return true;
                }
            }
            return false;
        }

        // Active live objects with the tag, in hierarchy order.
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.AllGameObjects())
            {
                if (go.m_Tag == tag && go.activeInHierarchy)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }
    }
}
