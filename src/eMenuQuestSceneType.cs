/// <summary>
/// The quest tab's pages, by their index in its PageDic.
/// </summary>
public enum eMenuQuestSceneType
{
    PartyBattle = 10,
    PartyMulti = 11,
}
