/// <summary>
/// A card the player picked in a card list: an owned card by its user card sequence id, a material
/// card by its card id.
/// </summary>
public class SelectedCard
{
	bool isMaterial;

	public SelectedCard(int cardId, bool isMaterial)
	{
		CardId = cardId;
		this.isMaterial = isMaterial;
	}

	public int CardId { get; private set; }

	public bool IsMaterial()
	{
		return isMaterial;
	}

	/// <summary>
	/// Clears the pick, so it names no card any more.
	/// </summary>
	public void Reset()
	{
		CardId = 0;
		isMaterial = false;
	}
}
