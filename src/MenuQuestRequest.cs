using System.Collections.Generic;

/// <summary>
/// The quest menu's data: the quest top page and the party battle schedule.
/// </summary>
public class MenuQuestRequest : MenuDefaultRequest<Dictionary<string, object>>
{
    public override string path { get { return "/menu/quest"; } }

    protected override Dictionary<string, object> parseContents(object content)
    {
        return content as Dictionary<string, object>;
    }
}
