using UnityEngine;

/// <summary>
/// Makes card views from the card prefab.
/// </summary>
public class CardManager : SingletonMonoBehaviour<CardManager>
{
    public const string CARD_LARGE_PATH = "Prefabs/Card/CardLarge";

    /// <summary>
    /// A large view of the card under parent, shown when isActive.
    /// </summary>
    public GameObject AddCardLarge(int cardId, bool isActive, Transform parent)
    {
        GameObject obj = Instantiate(Resources.Load<GameObject>(CARD_LARGE_PATH), parent) as GameObject;
        obj.name = "CardLarge_" + cardId;
        obj.SetActive(isActive);
        return obj;
    }
}
