/*
 * Shows a title and a timestamp formatted from a Unix time as two-digit month/day, two spaces,
 * then hour:minute.
 */
using EZData;

public class GroupMemberTitleViewModel : MonoBehaviourContext 
{
	public GroupMemberTitleViewModel ()
	{
	}
	private Property<string> _privateTitleProperty = new Property<string>();
	private Property<string> _privateTimeProperty = new Property<string>();
	#region Properties
	
	public string Title
	{
		get { return this.TitleProperty.GetValue(); }
		set { this.TitleProperty.SetValue(value); }
	}
	public string Time
	{
		get { return this.TimeProperty.GetValue(); }
		set { this.TimeProperty.SetValue(value); }
	}
	
	public Property<string> TitleProperty
	{
		get { return this._privateTitleProperty; }
	}
	
	public Property<string> TimeProperty
	{
		get { return this._privateTimeProperty; }
	}
	#endregion
	public void Initialize(string tTitle, long tTime)
	{
		Title = tTitle;
		var Datetime = UnixTime.FromUnixTime(tTime);
		// For example, 7 March at 9:05 gives 03/07  09:05; the year and seconds are dropped.
		Time = Datetime.Month.ToString("D2") + "/" + Datetime.Day.ToString("D2")
				+ "  " + Datetime.Hour.ToString("D2") + ":" + Datetime.Minute.ToString("D2");
	}
	
}
