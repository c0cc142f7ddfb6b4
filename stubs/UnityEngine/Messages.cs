// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. The message methods a
// MonoBehaviour type defines (any access, also in base classes), found by name once per type and compiled
// to delegates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class MessageSet
    {
        private static readonly Dictionary<Type, MessageSet> s_Cache = new Dictionary<Type, MessageSet>();

        internal Action<MonoBehaviour> Awake;
        internal Action<MonoBehaviour> Start;
        internal Func<MonoBehaviour, IEnumerator> StartRoutine;
        internal Action<MonoBehaviour> Update;
        internal Action<MonoBehaviour> FixedUpdate;
        internal Action<MonoBehaviour> OnDestroy;
        internal Action<MonoBehaviour> OnApplicationQuit;
        internal Action<MonoBehaviour, Collider2D> OnTriggerEnter2D;
        internal Action<MonoBehaviour, Collider2D> OnTriggerStay2D;
        internal Action<MonoBehaviour, Collider2D> OnTriggerExit2D;

        internal static MessageSet For(Type type)
        {
            MessageSet set;
            if (!s_Cache.TryGetValue(type, out set))
            {
                set = new MessageSet(type);
                s_Cache[type] = set;
            }
            return set;
        }

        private MessageSet(Type type)
        {
            Awake = Plain(type, "Awake");
            Update = Plain(type, "Update");
            FixedUpdate = Plain(type, "FixedUpdate");
            OnDestroy = Plain(type, "OnDestroy");
            OnApplicationQuit = Plain(type, "OnApplicationQuit");
            OnTriggerEnter2D = Trigger(type, "OnTriggerEnter2D");
            OnTriggerStay2D = Trigger(type, "OnTriggerStay2D");
            OnTriggerExit2D = Trigger(type, "OnTriggerExit2D");
            MethodInfo start = Find(type, "Start", Type.EmptyTypes);
            if (start != null && typeof(IEnumerator).IsAssignableFrom(start.ReturnType))
            {
                ParameterExpression p = Expression.Parameter(typeof(MonoBehaviour));
                Expression call = Expression.Call(Expression.Convert(p, start.DeclaringType), start);
                StartRoutine = Expression.Lambda<Func<MonoBehaviour, IEnumerator>>(
                    Expression.Convert(call, typeof(IEnumerator)), p).Compile();
            }
            else if (start != null)
            {
                Start = Compile(start);
            }
        }

        private static MethodInfo Find(Type type, string name, Type[] parameters)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, flags, null, parameters, null);
                if (m != null && !m.IsAbstract && !m.ContainsGenericParameters)
                {
                    return m;
                }
            }
            return null;
        }

        private static Action<MonoBehaviour> Plain(Type type, string name)
        {
            MethodInfo m = Find(type, name, Type.EmptyTypes);
            return m == null ? null : Compile(m);
        }

        private static Action<MonoBehaviour> Compile(MethodInfo m)
        {
            ParameterExpression p = Expression.Parameter(typeof(MonoBehaviour));
            Expression call = Expression.Call(Expression.Convert(p, m.DeclaringType), m);
            return Expression.Lambda<Action<MonoBehaviour>>(Expression.Block(typeof(void), call), p).Compile();
        }

        private static Action<MonoBehaviour, Collider2D> Trigger(Type type, string name)
        {
            MethodInfo m = Find(type, name, new[] { typeof(Collider2D) });
            if (m == null)
            {
                return null;
            }
            ParameterExpression p = Expression.Parameter(typeof(MonoBehaviour));
            ParameterExpression other = Expression.Parameter(typeof(Collider2D));
            Expression call = Expression.Call(Expression.Convert(p, m.DeclaringType), m, other);
            return Expression.Lambda<Action<MonoBehaviour, Collider2D>>(Expression.Block(typeof(void), call), p, other).Compile();
        }
    }
}
