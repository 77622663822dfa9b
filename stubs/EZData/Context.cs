// Stand-in for NData's EZData contexts (the NData library is not here). A context is an object whose
// members bindings reach by path: "Name" is the public property NameProperty, a collection goes by
// its own name, a command is a public parameterless void method, "A.B" walks into the sub-context A,
// and a leading "#N." (the N-th context up) is for the binding to resolve, not the context.
using System;
using System.Reflection;
using UnityEngine;

namespace EZData
{
    public delegate void Command();

    /// <summary>A binding: told when a sub-context on its path was replaced.</summary>
    public interface IBinding
    {
        void OnContextChange();
    }

    public interface IContext
    {
        Property<T> FindProperty<T>(string path, IBinding binding);
        Collection FindCollection(string path, IBinding binding);
        Command FindCommand(string path, IBinding binding);
    }

    public class Context : IContext
    {
        public Property<T> FindProperty<T>(string path, IBinding binding) { return ContextPath.FindProperty(this, path, binding) as Property<T>; }

        public Collection FindCollection(string path, IBinding binding) { return ContextPath.FindCollection(this, path, binding); }

        public Command FindCommand(string path, IBinding binding) { return ContextPath.FindCommand(this, path, binding); }
    }

    /// <summary>A MonoBehaviour that is a context.</summary>
    public class MonoBehaviourContext : MonoBehaviour, IContext
    {
        public Property<T> FindProperty<T>(string path, IBinding binding) { return ContextPath.FindProperty(this, path, binding) as Property<T>; }

        public Collection FindCollection(string path, IBinding binding) { return ContextPath.FindCollection(this, path, binding); }

        public Command FindCommand(string path, IBinding binding) { return ContextPath.FindCommand(this, path, binding); }
    }

    internal static class ContextPath
    {
        const BindingFlags Public = BindingFlags.Public | BindingFlags.Instance;

        internal static Property FindProperty(object context, string path, IBinding binding)
        {
            string name;
            object owner = Walk(context, path, binding, out name);
            return owner == null ? null : Member(owner, name + "Property") as Property;
        }

        internal static Collection FindCollection(object context, string path, IBinding binding)
        {
            string name;
            object owner = Walk(context, path, binding, out name);
            return owner == null ? null : Member(owner, name) as Collection;
        }

        internal static Command FindCommand(object context, string path, IBinding binding)
        {
            string name;
            object owner = Walk(context, path, binding, out name);
            if (owner == null) return null;
            MethodInfo m = owner.GetType().GetMethod(name, Public, null, Type.EmptyTypes, null);
            if (m == null || m.ReturnType != typeof(void)) return null;
            return (Command)Delegate.CreateDelegate(typeof(Command), owner, m);
        }

        // Follows every part of the path but the last; returns the context that owns the last part.
        static object Walk(object context, string path, IBinding binding, out string name)
        {
            name = null;
            if (string.IsNullOrEmpty(path)) return null;
            if (path.StartsWith("#")) path = path.Substring(path.IndexOf('.') + 1);
            string[] parts = path.Split('.');
            for (int i = 0; i < parts.Length - 1 && context != null; i++)
            {
                var holder = Member(context, parts[i] + "Property") as Property;
                if (holder != null)
                {
                    if (binding != null)
                    {
                        holder.OnChange -= binding.OnContextChange;
                        holder.OnChange += binding.OnContextChange;
                    }
                    context = holder.GetObjectValue();
                }
                else context = Member(context, parts[i]);
                if (!(context is IContext)) context = null;
            }
            name = parts[parts.Length - 1];
            return context;
        }

        static object Member(object owner, string name)
        {
            PropertyInfo p = owner.GetType().GetProperty(name, Public);
            if (p != null && p.GetIndexParameters().Length == 0) return p.GetValue(owner, null);
            FieldInfo f = owner.GetType().GetField(name, Public);
            return f != null ? f.GetValue(owner) : null;
        }
    }
}
