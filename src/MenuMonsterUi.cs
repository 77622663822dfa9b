/// <summary>
/// A card of the player's as the menus show it.
/// </summary>
public class MenuMonsterUi
{
    public int CardId { get; set; }
}
