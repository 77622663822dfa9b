/// <summary>
/// Text colours of dialogs and labels.
/// </summary>
public enum TEXT_COLOR
{
    WHITE,
    BROWN,
    RED,
}
