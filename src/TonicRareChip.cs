/// <summary>
/// Rare-chip item with a maximum count of 9999999 and no sub id; Clone returns a fresh instance.
/// </summary>
public class TonicRareChip : Salt.AbstractItem
{
	public override int ItemTypeId
	{
		get { return (int) ItemType.RARE_CHIP; }
	}

	public override long MaxCount
	{
		get { return 9999999; }
	}

	public override bool UseSubId
	{
		get { return false; }
	}

	public override object Clone()
	{
		return new TonicRareChip();
	}
}
