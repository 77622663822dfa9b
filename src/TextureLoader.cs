using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Downloads images over HTTP and hands them over as textures. A failed download (no address, no
/// answer, an error status) hands over null; bytes that are no image give a bogus texture.
/// </summary>
public class TextureLoader : SingletonMonoBehaviour<TextureLoader>
{
    private static readonly HttpClient client = new HttpClient();

    public void LoadTexture(string url, Action<Texture2D> callback)
    {
        StartCoroutine(IE_LoadTexture(url, callback));
    }

    private IEnumerator IE_LoadTexture(string url, Action<Texture2D> callback)
    {
        Task<byte[]> download = null;
        Uri uri;
        if (Uri.TryCreate(url, UriKind.Absolute, out uri))
        {
            download = client.GetByteArrayAsync(uri);
            while (!download.IsCompleted) yield return null;
        }

        Texture2D texture = null;
        if (download != null && download.Status == TaskStatus.RanToCompletion)
        {
            texture = new Texture2D(2, 2);
            texture.LoadImage(download.Result);
        }
        else
        {
            Debug.LogWarning("TextureLoader: could not load " + url);
        }
        callback(texture);
    }
}
