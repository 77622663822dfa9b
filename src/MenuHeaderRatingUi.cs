using System.Collections;
using UnityEngine;

/// <summary>
/// The player's rating in the menu header.
/// </summary>
public class MenuHeaderRatingUi
{
    // Under the image root, one picture per rank.
    public const string RATING_TEXT_FILE = "rating/rating_rank_{0}.png";

    /// <summary>
    /// Downloads the rank's picture and puts it on target; a failed download leaves target as it
    /// was.
    /// </summary>
    public IEnumerator IE_LoadRatingTextTexture(int rating, UITexture target)
    {
        Texture2D loaded = null;
        bool isDone = false;
        string url = SystemManager.Instance.appData.ImageRootUrl + string.Format(RATING_TEXT_FILE, rating);
        TextureLoader.Instance.LoadTexture(url, texture =>
        {
            loaded = texture;
            isDone = true;
        });
        while (!isDone) yield return null;

        if (loaded != null && !loaded.isBogus())
        {
            target.mainTexture = loaded;
        }
    }
}
