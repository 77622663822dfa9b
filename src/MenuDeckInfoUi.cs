using System.Collections;
using System.Collections.Generic;
using EZData;
using UnityEngine;

/// <summary>
/// One deck: its cards by position, its special skills by position, and the card state last saved,
/// so that a change is sent as the positions that differ from it.
/// </summary>
public class MenuDeckInfoUi : Context
{
	const int DECK_CARD_NUM = 10;
	const int DECK_SP_SKILL_NUM = 3;

	readonly Collection<MenuMonsterUi> _privateDeckMonsterCollections = new Collection<MenuMonsterUi>(false);

	// Position id to user card sequence id, as last saved.
	readonly Dictionary<int, int> saveDeckInfo = new Dictionary<int, int>();

	// Parallel lists: the user card sequence id at each position, 0 where it is empty.
	public List<int> deckPositionIdList = new List<int>();
	public List<int> sequenceIdList = new List<int>();
	// Parallel lists: the special skill group at each special skill position, 0 where it is empty.
	public List<int> spDeckPositionIdList = new List<int>();
	public List<int> spGroupIdList = new List<int>();
	public bool isSpSkillChanged;

	public int Id { get; set; }
	public int DeckId { get; set; }
	public int JobTypeId { get; set; }
	public int UserId { get; set; }
	public string Name { get; set; }
	public bool MainFlag { get; set; }
	public bool JobTypeMainFlag { get; set; }
	public bool FriendLendingFlag { get; set; }
	public bool IsChangedByDeckEdit { get; set; }

	/// <summary>
	/// One slot a position, in position order: the card there, or null.
	/// </summary>
	public Collection<MenuMonsterUi> DeckMonsterCollections
	{
		get { return _privateDeckMonsterCollections; }
	}

	/// <summary>
	/// Every position empty, and saved so.
	/// </summary>
	public void Initialize()
	{
		for (var i = 1; i <= DECK_CARD_NUM; i++)
		{
			deckPositionIdList.Add(i);
			sequenceIdList.Add(0);
		}
		for (var i = 1; i <= DECK_SP_SKILL_NUM; i++)
		{
			spDeckPositionIdList.Add(i);
			spGroupIdList.Add(0);
		}
		SetUserCardCollections();
		SaveDeckInfo();
	}

	/// <summary>
	/// Lays the user's deck row over the deck and saves the cards as they now are.
	/// </summary>
	public void SetProperties(Dictionary<string, object> data)
	{
		Name = data.GetString("name") ?? Name;
		MainFlag = data.GetBool("mainFlag");
		JobTypeMainFlag = data.GetBool("jobTypeMainFlag");
		FriendLendingFlag = data.GetBool("friendLendingFlag");
		foreach (IDictionary card in data.GetDictionaryList("deckCardList"))
			sequenceIdList[deckPositionIdList.IndexOf(card.GetInt("deckPositionId"))] = card.GetInt("userCardSequenceId");
		foreach (IDictionary spCard in data.GetDictionaryList("userDeckSpecialCardList"))
			spGroupIdList[spDeckPositionIdList.IndexOf(spCard.GetInt("deckPositionId"))] = spCard.GetInt("specialCardGroupId");

		DeckMonsterCollections.Clear();
		SetUserCardCollections();
		SaveDeckInfo();
	}

	/// <summary>
	/// Fills the slots from the sequence ids, with the player's cards, and marks every card in any
	/// deck as so.
	/// </summary>
	public void SetUserCardCollections()
	{
		foreach (var sequenceId in sequenceIdList)
			DeckMonsterCollections.Add(MenuUserCardUi.Instance.GetCard(sequenceId));
		foreach (var card in MenuUserCardUi.Instance.GetAllCard())
			card.IsContainedDeck = MenuUserDeckUi.Instance.GetIsInDeck(card.UserCardSequenceId);
	}

	public void SaveDeckInfo()
	{
		saveDeckInfo.Clear();
		for (var i = 0; i < deckPositionIdList.Count; i++)
		{
			if (sequenceIdList[i] != 0)
				saveDeckInfo[deckPositionIdList[i]] = sequenceIdList[i];
		}
	}

	/// <summary>
	/// A copy of the saved state: position id to user card sequence id.
	/// </summary>
	public Dictionary<int, int> GetSaveDeckInfo()
	{
		return new Dictionary<int, int>(saveDeckInfo);
	}

	public void ShowUserCardSequenceIdList()
	{
		Debug.Log("DECK " + DeckId + " : " + string.Join(",", sequenceIdList));
	}

	/// <summary>
	/// The target cards that sit in this deck.
	/// </summary>
	public List<MenuMonsterUi> GetContainedCardList(List<MenuMonsterUi> targetList)
	{
		return targetList.FindAll(target => sequenceIdList.Contains(target.UserCardSequenceId));
	}

	public List<CardData> GetContainedCardList(List<CardData> targetList)
	{
		return targetList.FindAll(target => sequenceIdList.Contains(target.GetUserCardSequenceId()));
	}

	/// <summary>
	/// The characters of the deck's cards, in position order.
	/// </summary>
	public List<int> GetCharacterIdList()
	{
		var characterIdList = new List<int>();
		for (var i = 0; i < DeckMonsterCollections.Count; i++)
		{
			var card = DeckMonsterCollections.GetItem(i);
			if (card != null)
				characterIdList.Add(card.CardCharacterId);
		}
		return characterIdList;
	}

	/// <summary>
	/// Puts the card toSequenceId at the position of fromSequenceId. The slots follow with
	/// SetUserCardCollections.
	/// </summary>
	public void ChangeDeckCard(int fromSequenceId, int toSequenceId)
	{
		sequenceIdList[sequenceIdList.IndexOf(fromSequenceId)] = toSequenceId;
	}

	public void DeactiveDeckCardNewFlag()
	{
		for (var i = 0; i < DeckMonsterCollections.Count; i++)
		{
			var card = DeckMonsterCollections.GetItem(i);
			if (card != null)
				card.IsNewCard = false;
		}
	}
}
