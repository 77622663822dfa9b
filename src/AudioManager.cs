using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sound effects, loaded from Resources under Sound/ and kept once loaded.
/// </summary>
public static class AudioManager
{
    static Dictionary<string, AudioClip> seCache = new Dictionary<string, AudioClip>();

    // The effects started and not stopped.
    public static List<string> playingSeList = new List<string>();

    static AudioClip GetSe(string name)
    {
        if (!seCache.ContainsKey(name))
        {
            seCache[name] = Resources.Load<AudioClip>("Sound/" + name);
        }
        return seCache[name];
    }

    /// <summary>
    /// Loads the effects ahead, one a frame.
    /// </summary>
    public static IEnumerator IE_CacheSE(List<string> nameList)
    {
        foreach (string name in nameList)
        {
            GetSe(name);
            yield return null;
        }
    }

    public static void PlaySE(string name)
    {
        GetSe(name);
        playingSeList.Add(name);
    }

    public static void StopSE(string name)
    {
        playingSeList.Remove(name);
    }
}
