using EZData;

/// <summary>
/// The title bar of the menu's header, with the badge that counts what waits on the current tab.
/// </summary>
public class MenuHeaderTitleUi : MonoBehaviourContext
{
	private readonly Property<int> _privateBadgeCountProperty = new Property<int>(0);
	public Property<int> BadgeCountProperty { get { return _privateBadgeCountProperty; } }
	public int BadgeCount
	{
		get { return BadgeCountProperty.GetValue(); }
		set { BadgeCountProperty.SetValue(value); }
	}

	public void ChangeBadgeCount(int count)
	{
		BadgeCount = count;
	}
}
