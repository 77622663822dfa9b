/// <summary>
/// The menu's tabs, by their index in MenuViewModel.tabList. Callers spell the quest tab both ways.
/// </summary>
public enum eMenuTabType
{
    Home = 0,
    Quest = 1,
    QUEST = Quest,
    CARD = 2,
    SPECIAL_AREA = 3,
}
