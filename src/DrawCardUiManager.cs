using System;
using System.Collections.Generic;

/// <summary>
/// The row of drawn cards under the battle: hidden while a combat phase plays, and given the cards
/// to show again.
/// </summary>
public class DrawCardUiManager
{
    public List<MonsterData> cardList = new List<MonsterData>();

    public bool isShow = true;

    public void OnStartBattle()
    {
        isShow = false;
    }

    public void Draw(MonsterData[] cards, Action onEnd)
    {
        cardList.AddRange(cards);
        isShow = true;
        onEnd();
    }
}
