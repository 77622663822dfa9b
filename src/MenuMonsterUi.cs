using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using EZData;
using UnityEngine;

/// <summary>
/// A card of the player's as the menus show it: the user's row (sequence id, level, luck, amount,
/// flags) over the card's master data.
/// </summary>
public class MenuMonsterUi : Context
{
	public int UserCardSequenceId { get; set; }
	public int Level { get; set; }
	public int Luck { get; set; }
	// Owned cards are one each; a material card is a stack of Amount.
	public int Amount { get; set; } = 1;
	public bool ProtectionFlag { get; set; }
	public bool IsNewCard { get; set; }
	public bool IsContainedDeck { get; set; }

	public int CardId { get; set; }
	public int CardCharacterId { get; set; }
	public int CardRarityId { get; set; }
	public int CardAttributeId { get; set; }
	// The job type the card is strong with.
	public int BattleAttributeId { get; set; }
	public int CardMaterialTypeId { get; set; }
	// How much the card weighs when a deck is recommended, outside and inside its job type.
	public float NormalCardFactor { get; set; }
	public float SpecialCardFactor { get; set; }

	/// <summary>
	/// Fills ui from a server row. Only the keys the row has are written, so a second row can be laid
	/// over the first; "cardId" brings the card's master data.
	/// </summary>
	public void SetUserAndMasterData(Dictionary<string, object> dic, MenuMonsterUi ui)
	{
		if (dic.ContainsKey("cardId") && !ui.SetMasterData(dic.GetInt("cardId")))
			Debug.LogError("Not MasterData Card:" + dic.GetInt("cardId"));
		if (dic.ContainsKey("userCardSequenceId"))
			ui.UserCardSequenceId = dic.GetInt("userCardSequenceId");
		if (dic.ContainsKey("level"))
			ui.Level = dic.GetInt("level");
		if (dic.ContainsKey("luck"))
			ui.Luck = dic.GetInt("luck");
		if (dic.ContainsKey("amount"))
			ui.Amount = dic.GetInt("amount");
		if (dic.ContainsKey("protectionFlag"))
			ui.ProtectionFlag = dic.GetBool("protectionFlag");
		if (dic.ContainsKey("isNewCard"))
			ui.IsNewCard = dic.GetBool("isNewCard");
	}

	/// <summary>
	/// Takes the card's values from its master data row; false when there is none.
	/// </summary>
	public bool SetMasterData(int cardId)
	{
		CardId = cardId;
		IDictionary master = MasterDataLoadManager.LoadMonsterData(cardId);
		if (master == null)
			return false;

		CardCharacterId = master.GetInt("characterId");
		CardRarityId = master.GetInt("rarityId");
		CardAttributeId = master.GetInt("attribute");
		BattleAttributeId = master.GetInt("battleAttributeId");
		CardMaterialTypeId = master.GetInt("materialTypeId");
		NormalCardFactor = master.GetFloat("normalCardFactor");
		SpecialCardFactor = master.GetFloat("specialCardFactor");
		return true;
	}

	/// <summary>
	/// Copies every value of this card onto target.
	/// </summary>
	public void GetDeepCopy(MenuMonsterUi target)
	{
		foreach (PropertyInfo property in typeof(MenuMonsterUi).GetProperties())
			property.SetValue(target, property.GetValue(this));
	}
}
