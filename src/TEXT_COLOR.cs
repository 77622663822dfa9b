/// <summary>
/// Colours of a dialog's or label's text.
/// </summary>
public enum TEXT_COLOR
{
	WHITE,
	RED,
	BROWN
}
