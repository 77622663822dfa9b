// Part of the engine stand-in: Unity messages (Awake, Start, Update, OnClick ...) are found by name,
// private ones too; a message that returns an IEnumerator runs as a coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + "|" + name + "|" + args;
            if (cache.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args && !mi.IsGenericMethodDefinition) { m = mi; break; }
            cache[key] = m;
            return m;
        }

        /// <summary>Calls the message if the behaviour has it; true if it did.</summary>
        internal static bool Send(MonoBehaviour target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            MethodInfo m1 = Find(target.GetType(), name, 1);
            if (m1 != null && (value != null || m == null)) m = m1;
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
            try
            {
                object r = m.Invoke(target, args);
                if (r is IEnumerator e && target.gameObject.activeInHierarchy) target.StartCoroutine(e);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }
}
