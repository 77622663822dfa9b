/// <summary>
/// Helpers the menu's screens share.
/// </summary>
public static class MenuUtility
{
    /// <summary>
    /// The action of a dialog button that only closes its dialog, which the button's close flag does.
    /// </summary>
    public static void OnCommonButtonTapped(DialogButtonUi tUi)
    {
    }
}
