using UnityEngine;

/// <summary>
/// Builds the card objects shown in the menus from their prefabs.
/// </summary>
public class CardManager : SingletonMonoBehaviour<CardManager>
{
    public const string THUMBNAIL_PREFAB_PATH = "Prefabs/Card/CardThumbnail";

    /// <summary>
    /// A thumbnail of the card under parent. With isResetTransform it sits at the parent's origin at
    /// unit scale.
    /// </summary>
    public CardThumbnail AddCardThumbnail(int cardId, bool isResetTransform, Transform parent)
    {
        var thumbObject = (GameObject)Instantiate(Resources.Load(THUMBNAIL_PREFAB_PATH));
        thumbObject.SetActive(true);
        thumbObject.transform.parent = parent;
        if (isResetTransform)
        {
            thumbObject.transform.localPosition = Vector3.zero;
            thumbObject.transform.localScale = Vector3.one;
        }

        var thumb = thumbObject.GetComponent<CardThumbnail>();
        thumb.Initialize(cardId);
        return thumb;
    }
}
