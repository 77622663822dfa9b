/*
 * Keeps the player's decks as one shared list of deck entries and answers queries against it.
 * SetProperties builds one entry per master-data deck and then applies the user's deck data to the
 * matching entries, so it must run before any lookup. Edit code marks decks as changed, and the
 * auto-replace methods swap cards and mark decks the same way. SetChangeDeckRequestParam later
 * turns the marked decks into a request diff and clears their edit flag. Lookups scan the list in
 * order and return the first match.
 */
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class MenuUserDeckUi : Context
{
	/// <summary>
	/// Shared instance behind Instance, created on first access.
	/// </summary>
	private static MenuUserDeckUi obj;

	private readonly Collection<MenuDeckInfoUi> _privateDeckInfoCollections =
		new Collection<MenuDeckInfoUi>(false);

	public static MenuUserDeckUi Instance
	{
		get
		{
			if (obj == null)
				obj = new MenuUserDeckUi();
			return obj;
		}
	}

	public Collection<MenuDeckInfoUi> DeckInfoCollections => _privateDeckInfoCollections;

	void AddDeckInfoCollections(MenuDeckInfoUi ui)
	{
		DeckInfoCollections.Add(ui);
	}

	/// <summary>
	/// Returns the first entry whose Id equals tDeckId, or null if there is none.
	/// </summary>
	public MenuDeckInfoUi GetDeckById(int tDeckId)
	{
		for (var i = 0; i < DeckInfoCollections.Count; i++)
		{
			var ui = DeckInfoCollections.GetItem(i);
			if (ui.Id == tDeckId)
				return ui;
		}

		return null;
	}

	/// <summary>
	/// Picks the decks that a deck edit or a special skill change has marked;
	/// SetChangeDeckRequestParam turns these into the request.
	/// </summary>
	public List<MenuDeckInfoUi> GetChangeDeckByDeckEdit()
	{
		var tList = new List<MenuDeckInfoUi>();
		for (var i = 0; i < DeckInfoCollections.Count; i++)
		{
			var ui = DeckInfoCollections.GetItem(i);
			if (ui.IsChangedByDeckEdit || ui.isSpSkillChanged)
				tList.Add(ui);
		}

		return tList;
	}

	public void SetProperties(List<object> userDeckList)
	{
		// Clearing first means a repeated call rebuilds the list instead of adding to it.
		DeckInfoCollections.Clear();
		var masterDataMap = MasterDataLoadManager.Instance.LoadDeck();
		var masterMap = masterDataMap["deckMap"] as Dictionary<string, object>;
		foreach (var masterKey in masterMap.Keys)
		{
			var masterData = masterMap[masterKey] as Dictionary<string, object>;
			// Id and DeckId both come from the master "id", so GetDeckById can find the entry by
			// the user data's deckId.
			var tUi = new MenuDeckInfoUi
			{
				Id = masterData.GetInt("id"),
				JobTypeId = masterData.GetInt("jobTypeId"),
				DeckId = masterData.GetInt("id"),
				UserId = MenuHeaderUi.Instance.UserId,
				Name = masterData.GetString("name")
			};
			// MenuHeaderUi.Instance.UserId is read above, so the header must already be filled.
			tUi.Initialize();
			AddDeckInfoCollections(tUi);
		}

		// Each user deck's deckId must match a master id, because the result of GetDeckById is
		// used without a null check.
		for (var i = 0; i < userDeckList.Count; i++)
		{
			var data = userDeckList[i] as Dictionary<string, object>;
			var tUi = GetDeckById(data.GetInt("deckId"));
			tUi.SetProperties(data);
		}
	}

	public MenuDeckInfoUi GetMainDeck()
	{
		for (var i = 0; i < DeckInfoCollections.Count; i++)
			if (DeckInfoCollections.GetItem(i).MainFlag)
				return DeckInfoCollections.GetItem(i);

		Debug.LogError("MAIN FLAG DO NOT FOUND");
		return null;
	}

	/// <summary>
	/// A deck matches only if it has both the given job type and its job-type main flag set.
	/// </summary>
	public MenuDeckInfoUi GetJobTypeMainDeck(int tJobTypeId)
	{
		for (var i = 0; i < DeckInfoCollections.Count; i++)
			if (DeckInfoCollections.GetItem(i).JobTypeId == tJobTypeId &&
			    DeckInfoCollections.GetItem(i).JobTypeMainFlag)
				return DeckInfoCollections.GetItem(i);

		Debug.LogError("JOBTYPE MAIN FLAG DO NOT FOUND");
		return null;
	}

	public MenuDeckInfoUi GetFriendLendingDeck()
	{
		for (var i = 0; i < DeckInfoCollections.Count; i++)
			if (DeckInfoCollections.GetItem(i).FriendLendingFlag)
				return DeckInfoCollections.GetItem(i);

		Debug.LogError("MAIN FLAG DO NOT FOUND");
		return null;
	}

	public void ResetFriendLending()
	{
		for (var i = 0; i < DeckInfoCollections.Count; i++)
			DeckInfoCollections.GetItem(i).FriendLendingFlag = false;
	}

	/// <summary>
	/// Scans every slot of every deck and skips empty (null) slots; true as soon as any card has
	/// this sequence id.
	/// </summary>
	public bool GetIsInDeck(int sequenceId)
	{
		for (var i = 0; i < DeckInfoCollections.Count; i++)
		{
			var list = DeckInfoCollections.GetItem(i).DeckMonsterCollections;
			for (var j = 0; j < list.Count; j++)
			{
				var tMonster = list.GetItem(j);
				if (tMonster == null)
					continue;
				if (tMonster.UserCardSequenceId != sequenceId)
					continue;
				return true;
			}
		}

		return false;
	}

	public void SaveDeckInfo()
	{
		for (var i = 0; i < DeckInfoCollections.Count; i++) DeckInfoCollections.GetItem(i).SaveDeckInfo();
	}

	/// <summary>
	/// Counts distinct character ids among the targets. valiedList is filled from the owned
	/// character ids through CopyElementsToOtherList, and then RemoveTargetElements is applied with
	/// the targets. The result is false when fewer than 10 entries are left.
	/// </summary>
	public bool IsCharacterIdCountValid(List<MenuMonsterUi> chageTargetList)
	{
		var currentCharacterList = MenuUserCardUi.Instance.GetCharacterIdList();
		var targetList = new List<int>();
		foreach (var tMonster in chageTargetList)
			if (!targetList.Contains(tMonster.CardCharacterId))
				targetList.Add(tMonster.CardCharacterId);
		var valiedList = new List<int>();
		currentCharacterList.CopyElementsToOtherList(valiedList);
		valiedList.RemoveTargetElements(targetList);
		if (valiedList.Count < 10)
			return false;
		return true;
	}

	/// <summary>
	/// Runs the same 10-character check as IsCharacterIdCountValid and replaces cards only when it
	/// passes. On failure it returns false and leaves every deck unchanged.
	/// </summary>
	public bool AutoReplaceInDeckCard(List<MenuMonsterUi> chageTargetList)
	{
		var currentCharacterList = MenuUserCardUi.Instance.GetCharacterIdList();
		var targetCharacterList = new List<int>();
		var targetList = new List<MenuMonsterUi>();
		foreach (var tMonster in chageTargetList)
			if (!targetCharacterList.Contains(tMonster.CardCharacterId))
				targetCharacterList.Add(tMonster.CardCharacterId);
		foreach (var tMonster in chageTargetList)
			targetList.Add(tMonster);
		var valiedList = new List<int>();
		currentCharacterList.CopyElementsToOtherList(valiedList);
		valiedList.RemoveTargetElements(targetCharacterList);
		if (valiedList.Count < 10)
			return false;
		AutoReplaceInDeckCardNonCheck(targetList);
		return true;
	}

	/// <summary>
	/// For each deck, each of the deck's cards that is in the target list is swapped for the first
	/// strong recommended card of the deck's job type that passes the filters below. A card with no
	/// acceptable candidate stays and only a debug log is written.
	/// </summary>
	public void AutoReplaceInDeckCardNonCheck(List<MenuMonsterUi> targetMonsterUiList)
	{
		var ui = MenuUserCardUi.Instance;
		for (var i = 0; i < DeckInfoCollections.Count; i++)
		{
			var deckUi = DeckInfoCollections.GetItem(i);
			Debug.Log("++++++++++++++++BEFORE+++++++++++++++");
			deckUi.ShowUserCardSequenceIdList();
			var containedCharacterList = deckUi.GetContainedCardList(targetMonsterUiList);
			var recommendList = ui.GetRecommendCards(ui.CardAmount,
				MenuUserCardUi.eRecommendType.Strong, deckUi.JobTypeId, true);
			var checkList = new List<int>();
			foreach (var targetMonsterUi in targetMonsterUiList)
				checkList.Add(targetMonsterUi.UserCardSequenceId);

			foreach (var containedMonsterUi in containedCharacterList)
			{
				var containedFlag = false;
				foreach (var recommendMonsterUi in recommendList)
				{
					// These lists are read again for every candidate, so each check sees the deck
					// as it is after earlier swaps in this loop.
					var idList = deckUi.GetCharacterIdList();
					var sequenceList = deckUi.sequenceIdList;
					if (sequenceList.Contains(recommendMonsterUi.UserCardSequenceId))
						continue;
					// A candidate that repeats a character already in the deck is skipped, unless
					// it is the same character as the card being replaced.
					if (idList.Contains(recommendMonsterUi.CardCharacterId) &&
					    containedMonsterUi.CardCharacterId != recommendMonsterUi.CardCharacterId)
						continue;
					// A candidate that is itself one of the cards being replaced is never chosen.
					if (checkList.Contains(recommendMonsterUi.UserCardSequenceId))
						continue;
					containedFlag = true;
					deckUi.ChangeDeckCard(containedMonsterUi.UserCardSequenceId,
						recommendMonsterUi.UserCardSequenceId);
					// The deck's card collection is rebuilt after the swap, and the deck is
					// flagged so the next SetChangeDeckRequestParam sends it.
					deckUi.DeckMonsterCollections.Clear();
					deckUi.SetUserCardCollections();
					deckUi.IsChangedByDeckEdit = true;
					break;
				}

				if (!containedFlag)
					Debug.Log("HOGEHOGE");
			}

			Debug.Log("++++++++++++++++AFTER+++++++++++++++");
			deckUi.ShowUserCardSequenceIdList();
		}
	}

	/// <summary>
	/// Same replacement rules as the MenuMonsterUi overload, with targets given as CardData; this
	/// version writes no log when no candidate fits.
	/// </summary>
	public void AutoReplaceInDeckCardNonCheck(List<CardData> targetCardDataList)
	{
		var ui = MenuUserCardUi.Instance;
		for (var i = 0; i < DeckInfoCollections.Count; i++)
		{
			var deckUi = DeckInfoCollections.GetItem(i);
			deckUi.ShowUserCardSequenceIdList();
			var containedCharacterList = deckUi.GetContainedCardList(targetCardDataList);
			var recommendList = ui.GetRecommendCards(ui.CardAmount,
				MenuUserCardUi.eRecommendType.Strong, deckUi.JobTypeId, true);
			var checkList = new List<int>();
			for (var k = 0; k < targetCardDataList.Count; k++) checkList.Add(targetCardDataList[k].GetUserCardSequenceId());

			for (var j = 0; j < containedCharacterList.Count; j++)
			{
				var containedCard = containedCharacterList[j];
				for (var k = 0; k < recommendList.Count; k++)
				{
					var recommendMonsterUi = recommendList[k];
					var idList = deckUi.GetCharacterIdList();
					var sequenceList = deckUi.sequenceIdList;
					if (sequenceList.Contains(recommendMonsterUi.UserCardSequenceId))
						continue;
					if (idList.Contains(recommendMonsterUi.CardCharacterId) &&
					    containedCard.GetCardCharacterId() != recommendMonsterUi.CardCharacterId)
						continue;
					if (checkList.Contains(recommendMonsterUi.UserCardSequenceId))
						continue;

					deckUi.ChangeDeckCard(containedCard.GetUserCardSequenceId(), recommendMonsterUi.UserCardSequenceId);
					deckUi.DeckMonsterCollections.Clear();
					deckUi.SetUserCardCollections();
					deckUi.IsChangedByDeckEdit = true;
					break;
				}
			}

			deckUi.ShowUserCardSequenceIdList();
		}
	}

	public void DeactivateAllDeckCardNewFlag()
	{
		for (var i = 0; i < DeckInfoCollections.Count; i++) DeckInfoCollections.GetItem(i).DeactiveDeckCardNewFlag();
	}

	/// <summary>
	/// Adds "userDeckList" to the request with one map per changed deck. Each map holds only the
	/// slots that differ from the saved deck info, keyed by deck position. A null request is logged
	/// and ignored.
	/// </summary>
	public void SetChangeDeckRequestParam(DefaultRequest<Dictionary<string, object>> request, bool isDeckUpdate = false)
	{
		if (request == null)
		{
			Debug.LogError("NotRequest! SetChangeDeckRequestParam");
			return;
		}

		var tList = GetChangeDeckByDeckEdit();
		if (tList.Count > 0)
		{
			// Uses tList.Count so the array has exactly one map per changed deck, in the order
			// GetChangeDeckByDeckEdit returned them.
			var userDeckArray = new Dictionary<string, object>[tList.Count];
			for (var i = 0; i < userDeckArray.Length; i++)
			{
				var tMap = new Dictionary<string, object>();
				var ui = tList[i];
				var saveDeckInfo = ui.GetSaveDeckInfo();
				tMap.Add("deckId", ui.DeckId);
				if (isDeckUpdate) tMap.Add("name", ui.Name);
				var tInfoList = new List<Dictionary<string, object>>();
				if (ui.DeckMonsterCollections.Count > 0)
					for (var j = 0; j < ui.deckPositionIdList.Count; j++)
					{
						// Position ids start at 1 and the collection at 0, hence the -1.
						var deckMonsterUi = ui.DeckMonsterCollections.GetItem(ui.deckPositionIdList[j] - 1);
						if (deckMonsterUi == null)
							continue;
						// Every position handled here is removed from saveDeckInfo, whether or not
						// it changed. A slot is sent only when it differs from the saved one.
						// Example: saved {1:100, 2:200} and current slot 1 holding 100 sends
						// nothing for position 1.
						if (saveDeckInfo.ContainsKey(ui.deckPositionIdList[j]) &&
						    saveDeckInfo[ui.deckPositionIdList[j]] == deckMonsterUi.UserCardSequenceId)
						{
							saveDeckInfo.Remove(ui.deckPositionIdList[j]);
						}
						else
						{
							var infoMap = new Dictionary<string, object>();
							infoMap.Add("userCardSequenceId", deckMonsterUi.UserCardSequenceId);
							infoMap.Add("deckPositionId", ui.deckPositionIdList[j]);
							tInfoList.Add(infoMap);
							saveDeckInfo.Remove(ui.deckPositionIdList[j]);
						}
					}

				// Saved positions that were never matched above are now empty, so each is sent
				// with a null sequence id. Example: saved {2:200} with slot 2 now null is sent as
				// {null, 2}.
				if (saveDeckInfo.Count > 0)
					foreach (var deletePositionId in saveDeckInfo.Keys)
					{
						var infoMap = new Dictionary<string, object>();
						infoMap.Add("userCardSequenceId", null);
						infoMap.Add("deckPositionId", deletePositionId);
						tInfoList.Add(infoMap);
					}

				tMap.Add("deckCardList", tInfoList.ToArray());
				if (isDeckUpdate)
				{
					var spSkillList = new List<Dictionary<string, object>>();
					// Reads spGroupIdList with the same index as spDeckPositionIdList, so both
					// lists must line up. Group id 0 is left out.
					for (var j = 0; j < ui.spDeckPositionIdList.Count; j++)
					{
						if (ui.spGroupIdList[j] == 0)
							continue;
						var infoMap = new Dictionary<string, object>();
						infoMap.Add("specialCardGroupId", ui.spGroupIdList[j]);
						infoMap.Add("deckPositionId", ui.spDeckPositionIdList[j]);
						spSkillList.Add(infoMap);
					}

					tMap.Add("userDeckSpecialCardList", spSkillList.ToArray());
				}

				userDeckArray[i] = tMap;
			}

			request.AddParam("userDeckList", userDeckArray);
			// Only the deck-edit flag is cleared here; isSpSkillChanged stays as it is.
			foreach (var ui in tList)
				ui.IsChangedByDeckEdit = false;
		}
		else if (isDeckUpdate)
		{
			var userDeckArray = new Dictionary<string, object>[] { };
			request.AddParam("userDeckList", userDeckArray);
		}
	}
}
