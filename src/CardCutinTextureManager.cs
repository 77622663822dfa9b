/*
 * Caches textures by path: only an uncached path goes to the asset bundle loader, and a cached one
 * reaches onEnd at once, until Release drops it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Card textures by path (without the extension), loaded once and kept until released.
/// </summary>
public class CardCutinTextureManager
{
    readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

    public void GetTexture(string path, Action<Texture> onEnd)
    {
        Texture texture;
        if (textures.TryGetValue(path, out texture))
        {
            if (onEnd != null)
            {
                onEnd(texture);
            }
            return;
        }
        // Requests made before a load finishes each start their own load, since only the callback
        // fills the cache.
        SingletonMonoBehaviour<AssetBundleLoader>.Instance.Load<Texture>(path + ".png", loaded =>
        {
            textures[path] = loaded;
            if (onEnd != null)
            {
                onEnd(loaded);
            }
        });
    }

    public void Release(string path)
    {
        textures.Remove(path);
    }
}
