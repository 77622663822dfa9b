/// <summary>
/// A card's thumbnail as the menus show it: its size (KIND) and what it shows over the card
/// (VIEW_PATTERN).
/// </summary>
public class CardThumbViewModel
{
  public enum KIND
  {
    THUMB_S,
  }

  public enum VIEW_PATTERN
  {
    DEFAULT,
  }
}
