/// <summary>
/// The pages of a tab that lists cards and opens one card's detail.
/// </summary>
public enum eCardTabViewModel
{
    List = 0,
    ShowDetail = 1,
}
