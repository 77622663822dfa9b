/*
 * Hands out one shared model per type through Instance: the first GetModel call for a type makes
 * it with its parameterless constructor, and every later call returns that same object.
 */
using System;
using System.Collections.Generic;

namespace Salt
{
    /// <summary>
    /// The game's data models, one of each type, made on first use.
    /// </summary>
    public class ModelStorage
    {
        private static readonly ModelStorage _instance = new ModelStorage();

        private readonly Dictionary<Type, object> _models = new Dictionary<Type, object>();

        public static ModelStorage Instance
        {
            get { return _instance; }
        }

        public T GetModel<T>() where T : class, new()
        {
            object model;
            // Keyed by the exact type asked for, so a base class and a class derived from it get
            // separate models.
            if (!_models.TryGetValue(typeof(T), out model))
            {
                model = new T();
                _models[typeof(T)] = model;
            }
            return (T) model;
        }
    }
}
