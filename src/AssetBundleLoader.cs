using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the game's art by its asset path ("Assets/.../Resources/Textures/Monster/S/12.png",
/// "Atlases/Monster/MonsterAtlas_07.prefab"). The asset arrives on a later frame; it is what the
/// host registered in Resources under the path after "Resources/" without the extension, else a
/// blank placeholder.
/// </summary>
public class AssetBundleLoader : SingletonMonoBehaviour<AssetBundleLoader>
{
    readonly Dictionary<string, UnityEngine.Object> cache = new Dictionary<string, UnityEngine.Object>();

    /// <summary>
    /// isCache keeps the asset, so later loads of the path hand on the same one.
    /// </summary>
    public void Load<T>(string path, Action<T> callback, bool isCache = false) where T : UnityEngine.Object
    {
        StartCoroutine(IE_LoadWithCallback(path, callback, isCache));
    }

    IEnumerator IE_LoadWithCallback<T>(string path, Action<T> callback, bool isCache) where T : UnityEngine.Object
    {
        var load = IE_Load<T>(path, isCache);
        yield return load;
        if (callback != null)
        {
            callback(load.Current as T);
        }
    }

    /// <summary>
    /// Yields the asset last, so Current holds it when the coroutine ends.
    /// </summary>
    public IEnumerator IE_Load<T>(string path, bool isCache = false) where T : UnityEngine.Object
    {
        UnityEngine.Object asset;
        if (!cache.TryGetValue(path, out asset))
        {
            yield return null;
            asset = LoadAsset(path, typeof(T));
            if (isCache)
            {
                cache[path] = asset;
            }
        }
        yield return asset;
    }

    static UnityEngine.Object LoadAsset(string path, Type type)
    {
        var resourcesPath = path;
        int resourcesIndex = resourcesPath.LastIndexOf("Resources/");
        if (resourcesIndex >= 0)
        {
            resourcesPath = resourcesPath.Substring(resourcesIndex + "Resources/".Length);
        }
        int extensionIndex = resourcesPath.LastIndexOf('.');
        if (extensionIndex > resourcesPath.LastIndexOf('/'))
        {
            resourcesPath = resourcesPath.Substring(0, extensionIndex);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            // A prefab's component.
            return Resources.Load(resourcesPath, type) ?? Resources.Load<GameObject>(resourcesPath).GetComponent(type);
        }
        return Resources.Load(resourcesPath, type);
    }
}
