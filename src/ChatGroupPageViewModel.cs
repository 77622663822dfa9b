using System;
using System.Collections.Generic;

/// <summary>
/// The group chats: the server rows of the player's groups, by guildId.
/// </summary>
public class ChatGroupPageViewModel : ChatPageViewModelBase
{
    [NonSerialized]
    public List<Dictionary<string, object>> chatInfoList = new List<Dictionary<string, object>>();

    public Dictionary<string, object> GetChatInfo(int tChatId)
    {
        return chatInfoList.Find(tInfo => tInfo.GetInt("guildId") == tChatId);
    }
}
