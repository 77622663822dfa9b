/// <summary>
/// How a card thumbnail is made: what it does beyond showing the card.
/// </summary>
public class CardThumbCreateDict
{
  public bool showDetailWhenLongClicked;
}
