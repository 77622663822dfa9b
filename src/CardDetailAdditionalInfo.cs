/// <summary>
/// What the opener of a card detail page asks of it beyond the card.
/// </summary>
public class CardDetailAdditionalInfo
{
    // Run when the page's background is tapped.
    public System.Action onClickBackgroundCollider;
}
