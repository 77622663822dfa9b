/// <summary>
/// Friend-point item with a maximum count of 999999 and no sub id; Clone returns a fresh instance.
/// </summary>
public class TonicFriendPoint : Salt.AbstractItem
{
	public override int ItemTypeId
	{
		get { return (int) ItemType.FRIEND_POINT; }
	}

	public override long MaxCount
	{
		get { return 999999; }
	}

	public override bool UseSubId
	{
		get { return false; }
	}

	public override object Clone()
	{
		return new TonicFriendPoint();
	}
}
