using System.Collections.Generic;

/// <summary>
/// What one scene leaves for the next, held by SystemManager.
/// </summary>
public class AppData
{
    public GameManager.GameMode gameMode;
    // The battle the menu chose, for the battle scene.
    public BattleConfig battleConfig;
    // Raised while room messages held back during a scene change are being replayed.
    public bool RunStackObservationEnable = false;
    // Where the game's downloadable images (banners, tutorial pages, rating marks) are served.
    public string ImageRootUrl = "http://127.0.0.1:8080/images/";
    // The page a tab opens on when the menu switches to it.
    public int firstMenuPageIndex;
    // The offer a party battle is started from (the room's offerTypeId); -1 for none.
    public int offerType;

    // The last search quest run: the raw reply and its parsed form.
    public Dictionary<string, object> searchQuestResult;
    public SearchQuestDtos searchQuestDtos;

    // What the quest result leaves for the quest tab: the area to preselect, the special area to
    // focus, the newest stages to list, and the stage the player was sent on to.
    public int normalAreaFirstSelectId;
    public int forceShowSpecialAreaId;
    public bool showNewestStageListInQuestTab;
    public QuestStageModel AttentionReleaseQuestStage;
    public Story.Common.StoryCompleteResultData ContinuousProgressStoryCompleteResultData;
    // The mission groups the last quest completed, for the missions tab's animation.
    public List<int> completeMissionGroupIdList = new List<int>();

    public void SetSearchQuestResult(Dictionary<string, object> result)
    {
        searchQuestResult = result;
    }

    public void SetSearchQuestDtos(SearchQuestDtos dtos)
    {
        searchQuestDtos = dtos;
    }
}
