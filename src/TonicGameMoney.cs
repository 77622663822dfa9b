/// <summary>
/// Game-money item with a maximum count of 99999999 and no sub id; Clone returns a fresh instance.
/// </summary>
public class TonicGameMoney : Salt.AbstractItem
{
	public override int ItemTypeId
	{
		get { return (int) ItemType.GAME_MONEY; }
	}

	public override long MaxCount
	{
		get { return 99999999; }
	}

	public override bool UseSubId
	{
		get { return false; }
	}

	public override object Clone()
	{
		return new TonicGameMoney();
	}
}
