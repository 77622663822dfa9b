using System;
using System.Collections.Generic;

namespace Salt
{
    /// <summary>
    /// The game's systems, one of each type, made on first use, and the settings they share.
    /// </summary>
    public static class ModuleManager
    {
        private static readonly Dictionary<Type, object> _systems = new Dictionary<Type, object>();

        public static ModuleSetting Setting = new ModuleSetting();

        public static T GetSystem<T>() where T : class, new()
        {
            object system;
            if (!_systems.TryGetValue(typeof(T), out system))
            {
                system = new T();
                _systems[typeof(T)] = system;
            }
            return (T) system;
        }
    }
}
