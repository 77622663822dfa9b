/// <summary>
/// The header over the menu screens.
/// </summary>
public class MenuHeaderUi : SingletonMonoBehaviour<MenuHeaderUi>
{
    public readonly MenuHeaderRatingUi Rating = new MenuHeaderRatingUi();
}
