/*
 * Names the group-chat mission endpoint path and returns its response content as a dictionary.
 */
using System.Collections.Generic;

/// <summary>
/// The group chat missions.
/// </summary>
public class MissionGroupChatMissionRequest : MenuDefaultRequest<Dictionary<string, object>>
{
    public override string path { get { return "/mission/group_chat_mission"; } }

    protected override Dictionary<string, object> parseContents(object content)
    {
        // Other content yields null, not an exception.
        return content as Dictionary<string, object>;
    }
}
