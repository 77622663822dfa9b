/*
 * Keeps a single shared store of the player's cards for the menu screens: owned cards, one
 * MenuMonsterUi per instance and found by UserCardSequenceId, and material cards, which
 * AddMaterialCard merges into one entry per CardId with a stacked Amount. The Regist methods build
 * entries from server dictionaries, and the Remove methods take entries out or lower stacks. The
 * query methods scan both bindable collections linearly. CardAmount is recalculated from
 * MonsterCollection after owned cards are added or removed, but not after material changes.
 * Recommendations first filter candidates in GetDeckCandidate, then repeatedly take the highest
 * card factor through GetHighestCardFactorMonsterUi.
 */
using Salt;
using System;
using System.Collections.Generic;
using UnityEngine;
using EZData;

//*カード用改善
public class MenuUserCardUi : EZData.Context
{
	/// <summary>
	/// Shared instance, created lazily by the Instance getter on its first read, with no locking.
	/// </summary>
	static MenuUserCardUi obj;

	/// <summary>
	/// Backing value for CardAmount, exposed through CardAmountProperty so views can bind to it.
	/// </summary>
	readonly Property<int> _privateCardAmountProperty = new Property<int>();
	/// <summary>
	/// Owned cards, one entry per owned instance; lookups match on UserCardSequenceId.
	/// </summary>
	readonly EZData.Collection<MenuMonsterUi> _privateMonsterCollection = new EZData.Collection<MenuMonsterUi>();
	/// <summary>
	/// Material cards, normally one entry per CardId whose Amount holds the stack size.
	/// </summary>
	readonly EZData.Collection<MenuMonsterUi> _privateMaterialMonsterCollection = new EZData.Collection<MenuMonsterUi>();

	public MenuUserCardUi()	{}

	public static MenuUserCardUi Instance
	{
		get
		{
			if (obj == null)
			{
				obj = new MenuUserCardUi();
			}
			return obj;
		}
	}

	/// <summary>
	///カード所有者数 
	/// </summary>
	public int CardAmount {
		// The count lives only in CardAmountProperty; there is no separate field to keep in step.
		get { return CardAmountProperty.GetValue(); }
		private set { CardAmountProperty.SetValue(value); }
	}

	public Property<int> CardAmountProperty {
		get { return _privateCardAmountProperty; }
	}

	public EZData.Collection<MenuMonsterUi> MonsterCollection {
		get { return _privateMonsterCollection; }
	}

	public EZData.Collection<MenuMonsterUi> MaterialMonsterCollection {
		get { return _privateMaterialMonsterCollection; }
	}

	/// <summary>
	/// キャラクターコレクションを登録する
	/// </summary>
	/// <param name="userCardList">User card list.</param>
	public void RegistCardCollection(List<object> userCardList)
	{
		// Each element must be a Dictionary<string, object>, or the cast throws
		// InvalidCastException; a null list throws on Count.
		for (int i = 0; i < userCardList.Count; i++)
		{
			Dictionary<string, object> dic = (Dictionary<string, object>)userCardList[i];

			MenuMonsterUi mui = new MenuMonsterUi();
			mui.SetUserAndMasterData(dic, mui);
			MonsterCollection.Add(mui);
		}

		// CardAmount is refreshed once after the whole batch rather than per card.
		UpdateUserCardAmount();
	}

	public void RegistCardCollection(Dictionary<string, object> userCardMapDic)
	{
		// A null map returns without touching CardAmount; only the map's values are read, and the
		// keys are ignored.
		if (userCardMapDic == null)
			return;
		
		foreach (var item in userCardMapDic.Values)
		{
			Dictionary<string, object> dic = (Dictionary<string, object>)item;
			
			MenuMonsterUi mui = new MenuMonsterUi();
			mui.SetUserAndMasterData(dic, mui);
			MonsterCollection.Add(mui);
		}
		
		UpdateUserCardAmount();
	}

	public void RegistMaterialCardCollection(List<object> userMaterialCardMapDic)
	{
		// Entries that are not dictionaries become null through the as cast and are skipped in
		// AddMaterialCard; CardAmount is not updated because it counts owned cards only.
		if (userMaterialCardMapDic == null)
			return;

		foreach (var item in userMaterialCardMapDic)
		{
			AddMaterialCard(item as Dictionary<string, object>);
		}
	}

	/// <summary>
	/// カードを一カード登録します
	/// </summary>
	/// <param name="monsterUi">Card.</param>
	public void RegistCard(MenuMonsterUi monsterUi)
	{
		MonsterCollection.Add(monsterUi);
		UpdateUserCardAmount(); 
	}
	/// <summary>
	/// 所有しているカードを入れ替えます
	/// </summary>
	/// <param name="monsterUi">Card.</param>
	public void ReplaceMonsterUi(MenuMonsterUi monsterUi)
	{
		// If no owned card has this sequence id, storedUi is null and the next line throws
		// NullReferenceException; the deck flag is carried over before GetDeepCopy runs.
		MenuMonsterUi storedUi = GetCard(monsterUi.UserCardSequenceId);
		monsterUi.IsContainedDeck = storedUi.IsContainedDeck;
		monsterUi.GetDeepCopy(storedUi);
	}

	/// <summary>
	/// カードを複数削除します
	/// </summary>
	/// <param name="selectedCardList">Card sequenceId list.</param>
	public void RemoveCard(List<SelectedCard> selectedCardList)
	{
		// Set when any card is removed or any stack is lowered; the error is logged only when
		// nothing in the selection matched.
		bool isRemoved = false;
		for (int i = 0; i < selectedCardList.Count; i++)
		{
			SelectedCard selectedCard = selectedCardList[i];

			//素材カードの場合
			if (selectedCard.IsMaterial())
			{
				for (int j = 0; j < MaterialMonsterCollection.Count; j++)
				{
					MenuMonsterUi monsterUi = MaterialMonsterCollection.GetItem(j);
					if (monsterUi.CardId != selectedCard.CardId) continue;

					// Counts every selected entry with this CardId. For example, with three
					// entries for one CardId, a stack of Amount 3 is removed whole and a stack of
					// Amount 5 drops to 2.
					int targetCount = selectedCardList.FindAll(obj => obj.CardId == monsterUi.CardId).Count;

					if (targetCount == monsterUi.Amount)
					{
						MaterialMonsterCollection.Remove(monsterUi);
						isRemoved = true;
					}
					else
					{
						for (int k = 0; k < targetCount; k++)
						{
							monsterUi.Amount -= 1;
							isRemoved = true;
						}
						//一応最新版をセットする
						foreach (var card in selectedCardList.FindAll(obj => obj.CardId == monsterUi.CardId))
						{
							// In the partial case, Reset is called on every selected entry of this
							// CardId.
							card.Reset();
						}						
					}
					// At most one collection entry is handled per selected entry, which also makes
					// the Remove inside the loop harmless.
					break;
				}
			}
			else
			{
				for (int j = 0; j < MonsterCollection.Count; j++)
				{
					MenuMonsterUi monsterUi = MonsterCollection.GetItem(j);
					if (monsterUi.UserCardSequenceId != selectedCard.CardId) continue;

					MonsterCollection.Remove(monsterUi);
					isRemoved = true;
					break;
				}
			}
		}

		UpdateUserCardAmount();
		if (!isRemoved)
		{
			Debug.LogError("USER CARD REMOVE ERROR");
		}
	}

	/// <summary>
	/// カードを複数削除します
	/// </summary>
	/// <param name="sequenceIdList">Card sequenceId list.</param>
	public void RemoveCard(List<int> sequenceIdList)
	{
		// Compared with the input length afterwards. An unknown id, or a repeated id whose card
		// was already removed, leaves the count short and logs the error.
		int removeCount = 0;

		Debug.Log("########### REMOVE #############");

		for (int i = 0; i < sequenceIdList.Count; i++)
		{
			int sequenceId = sequenceIdList[i];

			for (int j = 0; j < MonsterCollection.Count; j++)
			{
				MenuMonsterUi monsterUi = MonsterCollection.GetItem(j);
				if (monsterUi.UserCardSequenceId != sequenceId) continue;

				Debug.Log(monsterUi.UserCardSequenceId.ToString());

				MonsterCollection.Remove(monsterUi);
				removeCount++;
				break;
			}
		}
		UpdateUserCardAmount();
		if (removeCount != sequenceIdList.Count)
		{
			Debug.LogError("USER CARD REMOVE ERROR");
		}
	}

	/// <summary>
	/// カードを複数削除します
	/// </summary>
	/// <param name="selectedCardList">Selected card list.</param>
	public void RemoveMaterialCard(List<SelectedCard> selectedCardList)
	{
		// Each selected entry takes one unit. Two entries for a stack of Amount 2 first lower it
		// to 1, then remove it; unmatched entries are ignored silently, and CardAmount is not
		// touched.
		for (int i = 0; i < selectedCardList.Count; i++)
		{
			SelectedCard selectedCard = selectedCardList[i];

			for (int j = 0; j < MaterialMonsterCollection.Count; j++)
			{
				MenuMonsterUi monsterUi = MaterialMonsterCollection.GetItem(j);
				if (monsterUi.CardId != selectedCard.CardId) continue;

				if (monsterUi.Amount == 1)
				{
					MaterialMonsterCollection.Remove(monsterUi);
				}
				else
				{
					monsterUi.Amount -= 1;
				}
				break;
			}
		}
	}

	/// <summary>
	/// 登録されている全カードを返す 
	/// </summary>
	public List<MenuMonsterUi> GetAllCard()
	{
		// Returns a new list that shares the same MenuMonsterUi objects, so callers such as
		// GetRecommendCards can remove from it without changing MonsterCollection.
		List<MenuMonsterUi> monsterList = new List<MenuMonsterUi>();
		for (int i = 0; i < MonsterCollection.Count; i++)
		{
			monsterList.Add(MonsterCollection.GetItem(i));
		}
		return monsterList;
	}

	/// <summary>
	/// 特定のCardIdのカードを返す 
	/// </summary>
	public List<MenuMonsterUi> GetCardList(int cardId)
	{
		// All owned cards with this CardId, in collection order; the list is empty when none
		// match.
		List<MenuMonsterUi> returnMonsterList = new List<MenuMonsterUi>();

		for (int i = 0; i < MonsterCollection.Count; i++)
		{
			if (MonsterCollection.GetItem(i).CardId == cardId)
			{
				returnMonsterList.Add(MonsterCollection.GetItem(i));
			}
		}
		return returnMonsterList;
	}

	/// <summary>
	/// 特定の素材カードIdのカードを返す 
	/// </summary>
	public List<MenuMonsterUi> GetMaterialCardList(int cardId)
	{
		List<MenuMonsterUi> returnMonsterList = new List<MenuMonsterUi>();

		for (int i = 0; i < MaterialMonsterCollection.Count; i++)
		{
			if (MaterialMonsterCollection.GetItem(i).CardId == cardId)
			{
				returnMonsterList.Add(MaterialMonsterCollection.GetItem(i));
			}
		}
		return returnMonsterList;
	}

	/// <summary>
	/// 特定の素材カードIdのカードを返す 
	/// </summary>
	public MenuMonsterUi GetMaterialCard(int cardId)
	{
		// Returns the first stack with this CardId or null; AddMaterialCard relies on the null to
		// decide between creating and merging.
		for (int i = 0; i < MaterialMonsterCollection.Count; i++)
		{
			if (MaterialMonsterCollection.GetItem(i).CardId == cardId)
			{
				return MaterialMonsterCollection.GetItem(i);
			}
		}
		return null;
	}

	/// <summary>
	/// 特定の素材カードIdのカードを返す 
	/// </summary>
	public int GetMaterialCardAmount(int cardId)
	{
		// Returns the Amount of the last matching stack, or 0 when none exists.
		int amount = 0;
		for (int i = 0; i < MaterialMonsterCollection.Count; i++)
		{
			if (MaterialMonsterCollection.GetItem(i).CardId == cardId)
			{
				amount = MaterialMonsterCollection.GetItem(i).Amount;
			}
		}
		return amount;
	}

	/// <summary>
	/// 素材カードMonsterUiを作成 
	/// </summary>
	void AddMaterialCard(Dictionary<string, object> materialCardDic)
	{
		if (materialCardDic == null) return;

		// The first record for a "cardId" creates a new entry through SetUserAndMasterData, and
		// later records with the same id add their "amount" to that entry.
		MenuMonsterUi mui = GetMaterialCard(materialCardDic.GetInt("cardId"));

		//取得できなかった場合　新規で作成
		if (mui == null)
		{
			mui = new MenuMonsterUi();
			mui.SetUserAndMasterData(materialCardDic, mui);
			MaterialMonsterCollection.Add(mui);
		}
		//既に作成されている場合
		else
		{
			mui.Amount += materialCardDic.GetInt("amount");
		}
	}

	/// <summary>
	/// 素材カードを全て返す 
	/// </summary>
	public List<MenuMonsterUi> GetMaterialAllCard()
	{
		List<MenuMonsterUi> monsterList = new List<MenuMonsterUi>();

		for (int i = 0; i < MaterialMonsterCollection.Count; i++)
		{
			monsterList.Add(MaterialMonsterCollection.GetItem(i));
		}
		return monsterList;
	}

	/// <summary>
	/// 強化可能なカードを全て返す 
	/// </summary>
	public List<MenuMonsterUi> GetAllBuildUpMaterialCard()
	{
		List<MenuMonsterUi> monsterList = new List<MenuMonsterUi>();

		for (var i = 0; i < MaterialMonsterCollection.Count; i++)
		{
			var materialMonsterUi = MaterialMonsterCollection.GetItem(i);
			// Only built-up material stacks are included, each expanded into Amount references to
			// the same object; a stack of Amount 3 adds the same entry three times.
			if (materialMonsterUi.CardMaterialTypeId == (int)MasterDataDefine.EnumMaterialType.CARD_MATERIAL_BUILT_UP)
			{
				for (var j = 0; j < materialMonsterUi.Amount; j++)
				{
					monsterList.Add(MaterialMonsterCollection.GetItem(i));
				}
			}
		}
		return monsterList;
	}

	/// <summary>
	/// 並び替えた特定のCardIdのカードUIクラスリストを返す 
	/// </summary>
	public List<MenuMonsterUi> GetSortedCardList(int cardId)
	{
		// Three disjoint groups in this order: cards that are neither in a deck nor protected,
		// then every deck card (protected or not), then protected cards outside any deck, so each
		// card appears exactly once.
		List<MenuMonsterUi> returnMonsterList = new List<MenuMonsterUi>();

		List<MenuMonsterUi> unSortCardList = GetCardList(cardId);

		//デッキに入っていないもの
		for (int i = 0; i < unSortCardList.Count; i++)
		{
			if (!unSortCardList[i].IsContainedDeck && !unSortCardList[i].ProtectionFlag)
			{
				returnMonsterList.Add(unSortCardList[i]);
			}
		}

		//デッキに入っているもの
		for (int i = 0; i < unSortCardList.Count; i++)
		{
			if (unSortCardList[i].IsContainedDeck)
			{
				returnMonsterList.Add(unSortCardList[i]);
			}
		}

		//保護されているもの
		for (int i = 0; i < unSortCardList.Count; i++)
		{
			if (unSortCardList[i].ProtectionFlag && !unSortCardList[i].IsContainedDeck)
			{
				returnMonsterList.Add(unSortCardList[i]);
			}
		}

		return returnMonsterList;
	}


	/// <summary>
	/// カードを並び替えた特定のCardIdのカードUIクラスリストを返す 
	/// </summary>
	public List<MenuMonsterUi> GetSortedMaterialCardList(int cardId)
	{
		List<MenuMonsterUi> returnMonsterList = new List<MenuMonsterUi>();

		// Same grouping as GetSortedCardList, except that the last group tests ProtectionFlag
		// alone.
		List<MenuMonsterUi> unSortCardList = GetMaterialCardList(cardId);

		//デッキに入っていないもの
		for (int i = 0; i < unSortCardList.Count; i++)
		{
			if (!unSortCardList[i].IsContainedDeck && !unSortCardList[i].ProtectionFlag)
			{
				returnMonsterList.Add(unSortCardList[i]);
			}
		}

		//デッキに入っているもの
		for (int i = 0; i < unSortCardList.Count; i++)
		{
			if (unSortCardList[i].IsContainedDeck)
			{
				returnMonsterList.Add(unSortCardList[i]);
			}
		}

		//保護されているもの
		for (int i = 0; i < unSortCardList.Count; i++)
		{
			if (unSortCardList[i].ProtectionFlag)
			{
				returnMonsterList.Add(unSortCardList[i]);
			}
		}

		return returnMonsterList;
	}

	/// <summary>
	/// no is a 1-based position in the sorted material list, so no = 1 returns the first free
	/// entry; null is returned when no exceeds the count.
	/// </summary>
	public MenuMonsterUi GetUniqueCard(int cardId, int no)
	{
		var cardList = GetSortedMaterialCardList(cardId);
		if (cardList.Count >= no)
		{
			return cardList[no - 1];
		}

		return null;
	}

	/// <summary>
	/// カードシーケンスIDで検索してカードUIクラスを返す 
	/// </summary>
	public MenuMonsterUi GetCard(int sequenceId)
	{
		// Linear scan returning null when not found; SetProtectionFlag and ReplaceMonsterUi use
		// the result without a null check.
		for (int i = 0; i < MonsterCollection.Count; i++)
		{
			MenuMonsterUi monsterUi = MonsterCollection.GetItem(i);
			if (monsterUi.UserCardSequenceId == sequenceId)
			{
				return monsterUi;
			}
		}

		return null;
	}

	/// <summary>
	/// カードIDでカードUIクラスを返すクエスト合成で使えないカードも存在していたら優先的に返す
	/// </summary>
	public MenuMonsterUi GetCard(int tCardId, int tLevel, int tLuck)
	{
		// Searches unprotected owned cards, then unprotected materials, for an exact CardId, Level
		// and Luck match. Otherwise it returns a new entry filled only from master data, even when
		// that lookup fails and is logged, so the result is never null.
		MenuMonsterUi tMui = null;
		for (int i = 0; i < MonsterCollection.Count; i++)
		{
			tMui = MonsterCollection.GetItem(i);
			if (tMui.CardId == tCardId && tMui.Level == tLevel && tMui.Luck == tLuck && !tMui.ProtectionFlag)
			{
				return tMui;
			}
		}

		for (int i = 0; i < MaterialMonsterCollection.Count; i++)
		{
			tMui = MaterialMonsterCollection.GetItem(i);
			if (tMui.CardId == tCardId && tMui.Level == tLevel && tMui.Luck == tLuck && !tMui.ProtectionFlag)
			{
				return tMui;
			}
		}

		tMui = new MenuMonsterUi();
		if (!tMui.SetMasterData(tCardId))
		{
			Debug.LogError("Not MasterData CollectionCard:" + tCardId);
		}
		return tMui;
	}

	/// <summary>
	/// カードIDでカードUIクラスを返す
	/// </summary>
	public MenuMonsterUi GetCardByCardId(int tCardId)
	{
		// Same search order as the three-argument GetCard, but matching CardId alone.
		MenuMonsterUi tMui = null;
		for (int i = 0; i < MonsterCollection.Count; i++)
		{
			tMui = MonsterCollection.GetItem(i);
			if (tMui.CardId == tCardId && !tMui.ProtectionFlag)
			{
				return tMui;
			}
		}

		for (int i = 0; i < MaterialMonsterCollection.Count; i++)
		{
			tMui = MaterialMonsterCollection.GetItem(i);
			if (tMui.CardId == tCardId && !tMui.ProtectionFlag)
			{
				return tMui;
			}
		}

		tMui = new MenuMonsterUi();
		if (!tMui.SetMasterData(tCardId))
		{
			Debug.LogError("Not MasterData GetCardByCardId:" + tCardId);
		}
		return tMui;
	}

	/// <summary>
	/// カード所有が、上限を超えていないか？ 
	/// </summary>
	public bool IsCardAmountMax
	{
		get
		{
			// Uses >=, so reaching the header's maximum already counts as full.
			if (CardAmount >= MenuViewModel.Instance.Header.MaxCardAmount)
			{
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// カード所有が、上限を超えていないか？ 上限超えている場合は、ダイアログを表示する 
	/// </summary>
	public bool CheckIsCardAmountMaxAndCreateDialog()
	{
		if (IsCardAmountMax)
		{
			// The dialog is created before true is returned, so callers only need to stop their
			// own flow.
			MenuDialogViewModel.Instance.CreateCardMaxDialog();
			return true;
		}

		return false;
	}

	/// <summary>
	/// 指定したカードIdのカードがデッキ内に存在する枚数を返す 
	/// </summary>
	public int GetCardNumInDeck(int cardId)
	{
		// Sums Amount over every matching entry in both collections, with no check of
		// IsContainedDeck.
		int cardNumInDeck = 0;
		for (int i = 0; i < MonsterCollection.Count; i++)
		{
			if (MonsterCollection.GetItem(i).CardId == cardId)
			{
				cardNumInDeck += MonsterCollection.GetItem(i).Amount;
			}
		}

		for (int i = 0; i < MaterialMonsterCollection.Count; i++)
		{
			if (MaterialMonsterCollection.GetItem(i).CardId == cardId)
			{
				cardNumInDeck += MaterialMonsterCollection.GetItem(i).Amount;
			}
		}

		return cardNumInDeck;
	}

	/// <summary>
	/// カード所有を保護する 
	/// </summary>
	public void SetProtectionFlag(int targetSequenceId, bool protectionFlag)
	{
		// Throws NullReferenceException when the sequence id is not owned.
		MenuMonsterUi findMonsterUi = GetCard(targetSequenceId);

		findMonsterUi.ProtectionFlag = protectionFlag;

	}

	/// <summary>
	/// 所有カードの全キャラクターを返す
	/// </summary>
	public List<int> GetCharacterIdList()
	{
		// Distinct CardCharacterId values in first-seen order; List.Contains makes this quadratic
		// in the card count.
		List<int> characterIdList = new List<int>();
		List<MenuMonsterUi> cardList = GetAllCard();

		foreach (var card in cardList)
		{
			if (!characterIdList.Contains(card.CardCharacterId))
			{
				characterIdList.Add(card.CardCharacterId);
			}
		}

		return characterIdList;
	}

	/// <summary>
	/// 所有カード全てのisNewを非表示化する
	/// </summary>
	public void DeactivateAllNewFlag()
	{
		List<MenuMonsterUi> cardList = GetAllCard();

		foreach (var card in cardList)
		{
			// Only cards still flagged as new are written.
			if (card.IsNewCard)
			{
				card.IsNewCard = false;
			}
		}
	}

	/// <summary>
	/// カードの進化が可能か判定する
	/// </summary>
	public bool GetIsEvolutionEnable(int sequenceId)
	{
		MenuMonsterUi card = GetCard(sequenceId);
		if (card == null)
		{
			return false;
		}

		// The master list holds one card id per required copy; null or empty means the card cannot
		// evolve.
		var materialEvolutionList = MasterDataService.Instance.GetEvolutionMaterialList(card.CardId);
		if (materialEvolutionList == null || materialEvolutionList.Count == 0)
		{
			return false;
		}

		// Folds repeated ids into counts, so [700, 700, 701] becomes {700: 2, 701: 1}. Evolution
		// is allowed only if the owned total for every id reaches its count.
		Dictionary<int, int> materialCountDictionary = new Dictionary<int, int>();

		//dictionary作成
		for (int i = 0; i < materialEvolutionList.Count; i++)
		{
			//予期せぬバグが起こる可能性があるのでデータを検索する
			int recordedTargetMaterial = materialEvolutionList[i];
			if (!materialCountDictionary.ContainsKey(recordedTargetMaterial))
			{
				materialCountDictionary.Add(recordedTargetMaterial, 1);
			}
			else
			{
				materialCountDictionary[recordedTargetMaterial] = materialCountDictionary[recordedTargetMaterial] + 1;
			}
		}

		//dictionaryと照会する
		foreach (int cardId in materialCountDictionary.Keys)
		{
			int count = GetCardNumInDeck(cardId);
			if (count < materialCountDictionary[cardId])
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// カード所有者数を更新する 
	/// </summary>
	void UpdateUserCardAmount()
	{
		// Counts MonsterCollection entries only; material stacks never affect the card limit.
		CardAmount = MonsterCollection.Count;
	}

	/// <summary>
	/// おすすめカードの取得
	/// </summary>
	/// <param name="tRecommendNum">取得数</param>
	/// <param name="tRecommendType">おすすめする基準</param>
	/// <param name="tDuplication">被り</param>
	public List<MenuMonsterUi> GetRecommendCards(int tRecommendNum, eRecommendType tRecommendType, int tJobTypeId, bool tDuplication = false)
	{

		// Passes attribute 0, which GetDeckCandidate compares only for eRecommendType.Attribute.
		return GetRecommendCards(tRecommendNum, tRecommendType, tJobTypeId, 0, tDuplication);
	}

	public List<MenuMonsterUi> GetRecommendCards(int tRecommendNum, eRecommendType tRecommendType, int tJobTypeId, int tAttributeId, bool tDuplication = false)
	{
		List<MenuMonsterUi> rList = new List<MenuMonsterUi>();
		// Candidates hold one preferred instance per CardId and are consumed as they are picked.
		Dictionary<int, MenuMonsterUi> tCandidateDic = GetDeckCandidate(tRecommendType, tJobTypeId, tAttributeId);
		Dictionary<int, MenuMonsterUi> tCharaDic = new Dictionary<int, MenuMonsterUi>();
		if (tCandidateDic.Count > 0)
		{
			// Makes at most tRecommendNum picks, each removing the highest-factor candidate.
			// Without duplication, only the first card per CardCharacterId is kept and a repeated
			// character still uses up a pick; with duplication, every pick goes straight to rList.
			for (int i = 0; i < tRecommendNum; i++)
			{
				MenuMonsterUi tGetM = GetHighestCardFactorMonsterUi(tCandidateDic, tJobTypeId);
				if (tGetM == null)
				{
					break;
				}
				tCandidateDic.Remove(tGetM.CardId);
				if (tCharaDic.ContainsKey(tGetM.CardCharacterId) && !tDuplication)
				{
					continue;
				}
				else if (!tDuplication)
				{
					tCharaDic.Add(tGetM.CardCharacterId, tGetM);
				}
				else
				{
					rList.Add(tGetM);
				}
			}
		}
		// Top-up pass over every owned card, with none of the rarity, material or attribute
		// filters from GetDeckCandidate. The picked card is removed from tHoldCardList so it is
		// not picked again, and a card the first pass already returned is skipped.
		if (tCharaDic.Count + rList.Count < tRecommendNum)
		{
			List<MenuMonsterUi> tHoldCardList = GetAllCard();
			while (tCharaDic.Count + rList.Count < tRecommendNum)
			{
				// Returns null once tHoldCardList is empty, which ends the top-up when owned cards
				// run out.
				MenuMonsterUi tGetM = GetHighestCardFactorMonsterUi(tHoldCardList, tJobTypeId);
				if (tGetM == null)
				{
					break;
				}
				if ((tCharaDic.ContainsKey(tGetM.CardCharacterId) && !tDuplication) || rList.Contains(tGetM))
				{
					tHoldCardList.Remove(tGetM);
					continue;
				}
				else if (!tDuplication)
				{
					tCharaDic.Add(tGetM.CardCharacterId, tGetM);
				}
				else
				{
					rList.Add(tGetM);
				}
				tHoldCardList.Remove(tGetM);
			}
		}

		if (!tDuplication)
		{
			// Without duplication, rList is still empty at this point, and the result is built
			// from the one card kept per character.
			foreach (MenuMonsterUi tmui in tCharaDic.Values)
			{
				rList.Add(tmui);
			}
		}
		return rList;
	}

	/// <summary>
	/// おすすめレアリティ候補を取得
	/// </summary>
	Dictionary<int, MenuMonsterUi> GetDeckCandidate(eRecommendType tRecommendType, int tJobTypeId, int tAttributeId)
	{
		// Skips rarity ids below 300 and material types above 1, then applies the type filter. One
		// entry is kept per CardId, preferring higher Level, then higher Luck on equal Level; full
		// ties keep the first card seen.
		Dictionary<int, MenuMonsterUi> tRecommendDic = new Dictionary<int, MenuMonsterUi>();

		List<MenuMonsterUi> allCardList = GetAllCard();
		foreach (MenuMonsterUi tMui in allCardList)
		{
			//One, Two, Threeのカードは作らない
			if (tMui.CardRarityId < 300)
			{
				continue;
			}

			//素材系カードは作らない
			if (tMui.CardMaterialTypeId > 1)
			{
				continue;
			}

			//属性一致
			switch (tRecommendType)
			{
				case eRecommendType.Attribute:
					if (tMui.CardAttributeId != tAttributeId)
					{
						continue;
					}
					break;
				case eRecommendType.Strong:
					if (tMui.BattleAttributeId != tJobTypeId)
					{
						continue;
					}
					break;
			}


			//コレクションにレコードが存在していない場合は追加する
			if (!tRecommendDic.ContainsKey(tMui.CardId))
			{
				int tBeforeId = tMui.CardId;
				do
				{
					tBeforeId = MasterDataService.Instance.GetEvolutionTargetId(tBeforeId);
				} while (tBeforeId != -1);

				tRecommendDic.Add(tMui.CardId, tMui);
			}
			//　レコードなされている場合はレベルの高い適性の高い方が優先度高い
			else
			{
				MenuMonsterUi recoreedMonsterUi = tRecommendDic[tMui.CardId];

				//レベルが適性が高い方を選ぶ
				if (tMui.Level > recoreedMonsterUi.Level)
				{
					tRecommendDic[tMui.CardId] = tMui;
				}
				//レベルも同じだったらlukを比較する
				else
				{
					if (tMui.Level < recoreedMonsterUi.Level)
					{
						continue;
					}
					else if (tMui.Luck > recoreedMonsterUi.Luck)
					{
						tRecommendDic[tMui.CardId] = tMui;
					}
				}
			}
		}

		return tRecommendDic;
	}

	/// <summary>
	/// 現在のデッキ選出方法では基本色キャラが見つからないと思われる影響から
	/// おすすめ選出用のCardFactorタイプを指定してMonsterUiクラスを取得
	/// </summary>
	/// <returns>The highest card factor monster u.</returns>
	/// <param name="tDic">T dic.</param>
	MenuMonsterUi GetHighestCardFactorMonsterUi(Dictionary<int, MenuMonsterUi> tDic, int tJobTypeId)
	{
		// Each card is scored by SpecialCardFactor when its BattleAttributeId equals tJobTypeId,
		// otherwise by NormalCardFactor. The strict < keeps the earlier card on ties, and an empty
		// dictionary yields null.
		MenuMonsterUi tret = null;
		foreach (MenuMonsterUi tMui in tDic.Values)
		{
			if (tret == null)
			{
				tret = tMui;
				continue;
			}
			float tBaceCF = (tJobTypeId != tret.BattleAttributeId) ? tret.NormalCardFactor : tret.SpecialCardFactor;
			float tComCF = (tJobTypeId != tMui.BattleAttributeId) ? tMui.NormalCardFactor : tMui.SpecialCardFactor;
			if (tBaceCF < tComCF)
			{
				tret = tMui;
			}
		}
		return tret;
	}

	/// <summary>
	/// Same scoring as the dictionary overload, for the top-up pass over all owned cards.
	/// </summary>
	MenuMonsterUi GetHighestCardFactorMonsterUi(List<MenuMonsterUi> tList, int tJobTypeId)
	{
		MenuMonsterUi tret = null;
		foreach (MenuMonsterUi tMui in tList)
		{
			if (tret == null)
			{
				tret = tMui;
				continue;
			}
			float tBaceCF = (tJobTypeId != tret.BattleAttributeId) ? tret.NormalCardFactor : tret.SpecialCardFactor;
			float tComCF = (tJobTypeId != tMui.BattleAttributeId) ? tMui.NormalCardFactor : tMui.SpecialCardFactor;
			if (tBaceCF < tComCF)
			{
				tret = tMui;
			}
		}
		return tret;
	}

	/// <summary>
	/// Strong keeps cards whose BattleAttributeId equals the job type id; Attribute keeps cards
	/// whose CardAttributeId equals the attribute id and takes the value 1.
	/// </summary>
	public enum eRecommendType
	{
		Strong = 0,
		Attribute
	}
}
