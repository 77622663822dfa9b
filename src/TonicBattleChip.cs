/// <summary>
/// Battle-chip item with a maximum count of 9999999 that uses a sub id; Clone returns a fresh
/// instance.
/// </summary>
public class TonicBattleChip : Salt.AbstractItem
{
	public override int ItemTypeId
	{
		get { return (int) ItemType.BATTLE_CHIP; }
	}

	public override long MaxCount
	{
		get { return 9999999; }
	}

	public override bool UseSubId
	{
		get { return true; }
	}

	public override object Clone()
	{
		return new TonicBattleChip();
	}
}
