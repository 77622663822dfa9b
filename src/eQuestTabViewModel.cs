/// <summary>
/// Pages of the quest tab, by their index in its PageDic.
/// </summary>
public enum eQuestTabViewModel
{
    PVP = eMenuQuestSceneType.PartyBattle,
}
