// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. Object.Instantiate: copies a
// GameObject's whole hierarchy (or a ScriptableObject) with the serialized fields of every component.
//
// Serialized, as in Unity: instance fields that are public or [SerializeField], not readonly, not
// [NonSerialized], of a serializable type: primitives, enums, strings, the engine's structs (Vector3, Color,
// ...), UnityEngine.Object references, one-dimensional arrays and List<T> of these, and [Serializable] plain
// classes and structs (copied deeply). References into the original hierarchy point at their copies; others
// are kept. Other fields keep what the new instance's initialisers made.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> s_Serializable = new Dictionary<Type, bool>();

        // Without a parent the clone is a root in the active scene with the original's world position and
        // rotation. With one: worldPositionStays keeps the original's world pose, else its local pose; an
        // explicit position and rotation are world values. Active clones get Awake before this returns.
        internal static Object Instantiate(Object original, Transform parent, bool hasParent, bool worldPositionStays,
            bool hasPose, Vector3 position, Quaternion rotation)
        {
            if ((object)original == null || original.m_Destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component component)
            {
                source = component.m_GameObject;
            }
            if (source == null)
            {
                return CloneOther(original);
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            bool asset = Engine.BuildingAssets;
            GameObject root = CloneTree(source, map, pairs, asset);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }

            Transform from = source.m_Transform;
            Transform to = root.m_Transform;
            bool parented = hasParent && parent != null;
            Vector3 worldPosition = hasPose ? position : from.position;
            Quaternion worldRotation = hasPose ? rotation : from.rotation;
            if (parented)
            {
                to.m_Parent = parent;
                parent.m_Children.Add(to);
                if (hasPose)
                {
                    to.rotation = worldRotation;
                    to.position = worldPosition;
                }
                else if (worldPositionStays)
                {
                    to.rotation = worldRotation;
                    to.position = worldPosition;
                    Vector3 scale = from.lossyScale;
                    Vector3 parentScale = parent.lossyScale;
                    to.m_LocalScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
                }
            }
            else
            {
                to.m_LocalPosition = worldPosition;
                to.m_LocalRotation = worldRotation;
                if (!asset)
                {
                    Engine.AddRoot(root, Engine.ActiveSceneData);
                }
            }

            if (!asset)
            {
                foreach (KeyValuePair<Component, Component> pair in pairs)
                {
                    Engine.Register(pair.Value);
                }
                foreach (KeyValuePair<Component, Component> pair in pairs)
                {
                    if (pair.Value is MonoBehaviour b && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
                    {
                        Engine.EnsureAwakeAndEnable(b);
                    }
                }
            }
            return map[original];
        }

        private static float Divide(float value, float by)
        {
            return by == 0f ? 0f : value / by;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map,
            List<KeyValuePair<Component, Component>> pairs, bool asset)
        {
            Transform from = source.m_Transform;
            GameObject go = new GameObject(source.name, from is RectTransform, asset);
            go.m_Tag = source.m_Tag;
            go.m_ActiveSelf = source.m_ActiveSelf;
            Transform to = go.m_Transform;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalRotation = from.m_LocalRotation;
            to.m_LocalScale = from.m_LocalScale;
            if (from is RectTransform fromRect && to is RectTransform toRect)
            {
                toRect.m_SizeDelta = fromRect.m_SizeDelta;
                toRect.m_Pivot = fromRect.m_Pivot;
            }
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).m_Enabled = b.m_Enabled;
                }
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in from.m_Children)
            {
                GameObject childCopy = CloneTree(child.m_GameObject, map, pairs, asset);
                childCopy.m_Transform.m_Parent = to;
                to.m_Children.Add(childCopy.m_Transform);
            }
            return go;
        }

        // A ScriptableObject gets a new instance with its serialized fields; other assets a field-by-field copy.
        private static Object CloneOther(Object original)
        {
            Object copy;
            if (original is ScriptableObject)
            {
                copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                map[original] = copy;
                CopyFields(original, copy, map);
                if (!Engine.BuildingAssets)
                {
                    Engine.TrackClonedAsset((ScriptableObject)copy);
                }
            }
            else
            {
                copy = original.ShallowCopy();
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType()))
            {
                field.SetValue(to, Copy(field.FieldType, field.GetValue(from), map, 0));
            }
        }

        // The serialized fields of a type and its bases, stopping at the engine's own base classes.
        private static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (s_Fields.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    if (IsSerializable(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(ScriptableObject) || t == typeof(Transform);
        }

        private static bool IsSerializable(Type t)
        {
            bool result;
            if (s_Serializable.TryGetValue(t, out result))
            {
                return result;
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                result = true;
            }
            else if (t.IsArray)
            {
                result = t.GetArrayRank() == 1 && !IsContainer(t.GetElementType()) && IsSerializable(t.GetElementType());
            }
            else if (IsList(t))
            {
                Type element = t.GetGenericArguments()[0];
                result = !IsContainer(element) && IsSerializable(element);
            }
            else if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
            {
                result = true;
            }
            else if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType || t.IsPointer
                || (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)))
            {
                result = false;
            }
            else
            {
                result = t.IsDefined(typeof(SerializableAttribute), false);
            }
            s_Serializable[t] = result;
            return result;
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool IsContainer(Type t)
        {
            return t.IsArray || IsList(t);
        }

        private static object Copy(Type type, object value, Dictionary<Object, Object> map, int depth)
        {
            // A null array, List or [Serializable] class field stays null in the clone here,
            // unlike Unity, whose serializer gives the clone an empty array or list or a new
            // instance instead.
            if (value == null)
            {
                return null;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return value;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object target;
                return map.TryGetValue((Object)value, out target) ? target : value;
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array from = (Array)value;
                Array to = Array.CreateInstance(element, from.Length);
                for (int i = 0; i < from.Length; i++)
                {
                    to.SetValue(Copy(element, from.GetValue(i), map, depth), i);
                }
                return to;
            }
            if (IsList(type))
            {
                Type element = type.GetGenericArguments()[0];
                IList from = (IList)value;
                IList to = (IList)Activator.CreateInstance(type);
                foreach (object item in from)
                {
                    to.Add(Copy(element, item, map, depth));
                }
                return to;
            }
            if (type.IsValueType && type.Assembly == typeof(Object).Assembly)
            {
                return value;
            }
            // A [Serializable] plain class or struct, copied field by field.
            if (depth >= MaxDepth)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            object copy = New(type);
            foreach (FieldInfo field in SerializedFields(type))
            {
                field.SetValue(copy, Copy(field.FieldType, field.GetValue(value), map, depth + 1));
            }
            return copy;
        }

        private static object New(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
