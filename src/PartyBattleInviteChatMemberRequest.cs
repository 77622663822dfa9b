using System.Collections.Generic;

/// <summary>
/// Invites a group chat's members to a party battle (PvP) or a co-op multi.
/// </summary>
public class PartyBattleInviteChatMemberRequest : MenuDefaultRequest<Dictionary<string, object>>
{
    public override string path { get { return "/party_battle/invite_chat_member"; } }

    protected override Dictionary<string, object> parseContents(object content)
    {
        return content as Dictionary<string, object>;
    }
}
