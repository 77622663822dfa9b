/// <summary>
/// Colours of a dialog's buttons.
/// </summary>
public enum BUTTON_COLOR
{
	RED,
	GREEN,
	BLUE
}
