/// <summary>
/// The menu's quest tab: its top page, the stage lists (normal and special areas, by
/// eMenuTabType) and the party battle pages (eQuestTabViewModel, eMenuQuestSceneType).
/// </summary>
public class QuestTabViewModel : MenuTabViewModelBase
{
}
