// Stand-in for Unity's Resources, textures, Camera, Animator, BoxCollider and the script attributes
// (the engine is not here). Resources.Load answers what the host's part registered under a path,
// else a blank placeholder: missing art is not drawn by anyone here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>The host's part: what a prefab or asset at this path would be.</summary>
        public static void Register(string path, Object asset) { registered[path] = asset; }

        public static Object Load(string path) { return Load(path, typeof(GameObject)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object asset) && asset != null && type.IsInstanceOfType(asset)) return asset;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                // A placeholder prefab: kept outside the scene, as an asset is.
                var go = new GameObject(name, false);
                GameObject.All.Remove(go);
                registered[path] = go;
                return go;
            }
            if (typeof(Texture).IsAssignableFrom(type) || type == typeof(Sprite) || type == typeof(TextAsset) || type == typeof(AudioClip))
            {
                Object blank = (Object)Activator.CreateInstance(type, true);
                blank.name = name;
                return blank;
            }
            return null;
        }

        public static void UnloadUnusedAssets() { }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private byte[] data;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        internal Texture2D() : this(2, 2) { }

        /// <summary>Keeps the bytes; reads the size from a PNG header when there is one.</summary>
        public bool LoadImage(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0) return false;
            data = bytes;
            if (bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == (byte)'P')
            {
                width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
            }
            return true;
        }

        public byte[] EncodeToPNG() { return data; }
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text = "";
    }

    public class AudioClip : Object { }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.All.ToArray())
                    if (go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
                return null;
            }
        }

        /// <summary>No projection here: world and viewport points are the same.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position) { return position; }

        public Vector3 ViewportToWorldPoint(Vector3 position) { return position; }
    }

    public class Animator : Behaviour
    {
        public readonly List<string> played = new List<string>();

        public float speed = 1f;

        public void Play(string stateName) { played.Add(stateName); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size;
        public Vector3 center;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active = "";

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        /// <summary>Only the active scene's name changes: scenes are engine assets, not here.</summary>
        public static void LoadScene(string sceneName) { active = sceneName; }
    }
}

namespace AOT
{
    /// <summary>Unity's marker for native callbacks (IL2CPP); nothing to do here.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
