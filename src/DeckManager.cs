using System.Collections.Generic;

/// <summary>
/// A fighter's cards: the pile it draws from, the hand, and the cards chosen this round. Played
/// cards go to the discard pile, which is shuffled back in when the pile runs out.
/// </summary>
public class DeckManager
{
    public const int HAND_NUM = 4;

    List<MonsterData> deck = new List<MonsterData>();
    List<MonsterData> hand = new List<MonsterData>();
    List<MonsterData> trash = new List<MonsterData>();
    List<MonsterData> selectList = new List<MonsterData>();

    public DeckManager(List<int> cardIds)
    {
        foreach (int id in cardIds)
        {
            deck.Add(new MonsterData(MasterDataLoadManager.LoadMonsterData(id)));
        }
        Shuffle(deck);
    }

    /// <summary>
    /// Fills the hand up to HAND_NUM cards.
    /// </summary>
    public void Draw()
    {
        while (hand.Count < HAND_NUM)
        {
            if (deck.Count == 0)
            {
                if (trash.Count == 0)
                {
                    break;
                }
                deck.AddRange(trash);
                trash.Clear();
                Shuffle(deck);
            }
            hand.Add(deck[0]);
            deck.RemoveAt(0);
        }
    }

    public MonsterData[] GetDrawCardList()
    {
        return hand.ToArray();
    }

    public void SelectCard(MonsterData card)
    {
        card.SetSelected(true);
    }

    public void AddSelectCard(MonsterData card)
    {
        selectList.Add(card);
    }

    /// <summary>
    /// Plays the chosen cards out of the hand.
    /// </summary>
    public void ApplyCard()
    {
        foreach (MonsterData card in selectList)
        {
            card.SetSelected(false);
            hand.Remove(card);
            trash.Add(card);
        }
        selectList.Clear();
    }

    static void Shuffle(List<MonsterData> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = RandomManager.Range(0, i + 1);
            MonsterData card = list[i];
            list[i] = list[j];
            list[j] = card;
        }
    }
}
