/// <summary>
/// The price of one gacha unit: Count of the item CurrencyTypeId (sub id CurrencySubId, the gacha's
/// own ticket ...).
/// </summary>
public class TonicGachaCostViewModel
{
  public int CurrencyTypeId { get; set; }
  public int CurrencySubId { get; set; }
  public int Count { get; set; }
}
