using System.Collections.Generic;

/// <summary>
/// Creates a group chat with the listed users. The reply's "user" holds the new chat's guildId and
/// name.
/// </summary>
public class CreateGroupChatRequest : MenuDefaultRequest<Dictionary<string, object>>
{
    public CreateGroupChatRequest(string name, int[] userIds, AppConfig.eGuildTypeId guildTypeId)
    {
        AddParam("name", name);
        AddParam("userIdList", userIds);
        AddParam("guildTypeId", (int)guildTypeId);
    }

    public override string path { get { return "/guild/create"; } }

    protected override Dictionary<string, object> parseContents(object content)
    {
        return content as Dictionary<string, object>;
    }
}
