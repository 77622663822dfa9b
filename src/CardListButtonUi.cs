/// <summary>
/// The button of a gacha cell that shows the cards the gacha gives; shown only when the gacha's
/// card list is to be displayed.
/// </summary>
public class CardListButtonUi : EZData.Context
{
  private readonly EZData.Property<bool> _privateIsDisplayProperty = new EZData.Property<bool>();

  public CardListButtonUi(bool aIsDisplay, GachaCellBaseUi aParent)
  {
    IsDisplay = aIsDisplay;
    ParentUi = aParent;
  }

  public bool IsDisplay
  {
    get { return IsDisplayProperty.GetValue(); }
    set { IsDisplayProperty.SetValue(value); }
  }

  public GachaCellBaseUi ParentUi { get; set; }

  public EZData.Property<bool> IsDisplayProperty
  {
    get { return _privateIsDisplayProperty; }
  }
}
