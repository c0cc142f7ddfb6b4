// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. The base of every engine
// object: name, "fake null" after destruction, Destroy, DontDestroyOnLoad and Instantiate.
namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;
        private int m_InstanceId;
        private string m_Name = "";

        // Set once the object is destroyed; from then on it compares equal to null.
        internal bool m_Destroyed;

        public Object()
        {
            m_InstanceId = ++s_NextId;
        }

        // A component's name is its GameObject's name.
        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value ?? "";
        }

        public int GetInstanceID()
        {
            return m_InstanceId;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.m_Destroyed;
            bool yNull = (object)y == null || y.m_Destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull && ((object)x == null || (object)y == null || ReferenceEquals(x, y));
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return (object)exists != null && !exists.m_Destroyed;
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return m_Destroyed;
            }
            Object o = other as Object;
            return (object)o != null && this == o;
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // Destroyed at the end of the current frame (or t seconds of game time later): OnDestroy runs, then
        // the object compares equal to null. A GameObject takes its whole hierarchy with it.
        public static void Destroy(Object obj, float t)
        {
            Engine.ScheduleDestroy(obj, t);
        }

        public static void Destroy(Object obj)
        {
            Engine.ScheduleDestroy(obj, 0f);
        }

        // Keeps a root GameObject (or the GameObject of a component) through scene loads by moving it to the
        // "DontDestroyOnLoad" scene. Other objects (assets, ScriptableObjects) need nothing.
        public static void DontDestroyOnLoad(Object target)
        {
            Engine.DontDestroyOnLoad(target);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, false, false, default, default);
        }

        // Without worldPositionStays the clone keeps the original's local pose under the new parent.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, true, false, false, default, default);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, true, worldPositionStays, false, default, default);
        }

        // A field-by-field copy with an id of its own.
        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceId = ++s_NextId;
            copy.m_Destroyed = false;
            return copy;
        }
    }

    // Assets holding data; `new` works (the host makes them that way). Instantiate copies the serialized fields.
    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
        }
    }
}
