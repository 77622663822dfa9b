/// <summary>
/// Colours of dialog buttons.
/// </summary>
public enum BUTTON_COLOR
{
    RED,
    GREEN,
    BLUE,
}
