/// <summary>
/// One way to draw a gacha: its id, the price and how many cards it draws, with its texts.
/// </summary>
public class TonicGachaUnitViewModel
{
  private readonly TonicGachaCostViewModel _cost = new TonicGachaCostViewModel();

  public int Id { get; set; }
  public int DrawCount { get; set; }
  public string AppealComment { get; set; }
  public string ButtonComment { get; set; }
  public bool IsLimit { get; set; }
  public string Explanation { get; set; }

  public TonicGachaCostViewModel Cost
  {
    get { return _cost; }
  }
}
