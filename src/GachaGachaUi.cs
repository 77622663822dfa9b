/// <summary>
/// The gacha screen's list that holds the gacha cells.
/// </summary>
public class GachaGachaUi : EZData.Context
{
}
