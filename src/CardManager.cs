using UnityEngine;

/// <summary>
/// Builds the card objects shown in the menus from their prefabs.
/// </summary>
public class CardManager : SingletonMonoBehaviour<CardManager>
{
    public const string THUMBNAIL_PREFAB_PATH = "Prefabs/Card/CardThumbnail";
    public const string LARGE_PREFAB_PATH = "Prefabs/Card/CardLarge";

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

    /// <summary>
    /// A large view of the card under parent, named by the card id, placed as a thumbnail is.
    /// </summary>
    public GameObject AddCardLarge(int cardId, bool isResetTransform, Transform parent)
    {
        var cardObject = (GameObject)Instantiate(Resources.Load(LARGE_PREFAB_PATH));
        cardObject.name = "CardLarge_" + cardId;
        cardObject.SetActive(true);
        cardObject.transform.parent = parent;
        if (isResetTransform)
        {
            cardObject.transform.localPosition = Vector3.zero;
            cardObject.transform.localScale = Vector3.one;
        }

        return cardObject;
    }
}
