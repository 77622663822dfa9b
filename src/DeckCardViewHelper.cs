using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The card views laid out for the round's chosen cards, removed once the phase has played.
/// </summary>
public class DeckCardViewHelper
{
    public List<GameObject> cardViewList = new List<GameObject>();

    public void RemoveAll()
    {
        foreach (GameObject view in cardViewList)
        {
            Object.Destroy(view);
        }
        cardViewList.Clear();
    }
}
