using System;

/// <summary>
/// The header over the menu screens.
/// </summary>
public class MenuHeaderUi : SingletonMonoBehaviour<MenuHeaderUi>
{
    public readonly MenuHeaderRatingUi Rating = new MenuHeaderRatingUi();

    // The player's own user id.
    public int UserId;

    public DateTime GetCurrentTime()
    {
        return DateTime.Now;
    }
}
