/// <summary>
/// Where a page move left the tutorial dialog: at the first page, between, at the last, or past it.
/// </summary>
public enum TutorialDialogType
{
	NONE,
	LEFTEND,
	NEUTRAL,
	RIGHTEND,
	CLOSE
}
