using System.Collections.Generic;

/// <summary>
/// What one scene leaves for the next, held by SystemManager.
/// </summary>
public class AppData
{
    // The last search quest run: the raw reply and its parsed form.
    public Dictionary<string, object> searchQuestResult;
    public SearchQuestDtos searchQuestDtos;

    public void SetSearchQuestResult(Dictionary<string, object> result)
    {
        searchQuestResult = result;
    }

    public void SetSearchQuestDtos(SearchQuestDtos dtos)
    {
        searchQuestDtos = dtos;
    }
}
