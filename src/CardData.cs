using System.Collections.Generic;

/// <summary>
/// A user card as a server row gives it.
/// </summary>
public class CardData
{
	readonly int userCardSequenceId;
	readonly int cardId;

	public CardData(Dictionary<string, object> dic)
	{
		userCardSequenceId = dic.GetInt("userCardSequenceId");
		cardId = dic.GetInt("cardId");
	}

	public int GetUserCardSequenceId()
	{
		return userCardSequenceId;
	}

	public int GetCardCharacterId()
	{
		return MasterDataLoadManager.LoadMonsterData(cardId).GetInt("characterId");
	}
}
