/// <summary>
/// The header over the menu screens.
/// </summary>
public class MenuHeaderUi : SingletonMonoBehaviour<MenuHeaderUi>
{
    public readonly MenuHeaderRatingUi Rating = new MenuHeaderRatingUi();

    // Server clock minus this device's clock, from the server time the last quest menu reply carried.
    public System.TimeSpan ServerTimeSpan { get; set; }

    /// <summary>
    /// The server's time now, as local time.
    /// </summary>
    public System.DateTime GetCurrentTime()
    {
        return System.DateTime.Now + ServerTimeSpan;
    }
}
