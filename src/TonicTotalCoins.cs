/// <summary>
/// TOTALCOINS item with a maximum count of 999999 that uses a sub id; Clone returns a fresh
/// instance.
/// </summary>
public class TonicTotalCoins : Salt.AbstractItem
{
	public override int ItemTypeId
	{
		get { return (int) ItemType.TOTALCOINS; }
	}

	public override long MaxCount
	{
		get { return 999999; }
	}

	public override bool UseSubId
	{
		get { return true; }
	}

	public override object Clone()
	{
		return new TonicTotalCoins();
	}
}
