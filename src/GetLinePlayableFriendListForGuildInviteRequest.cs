/*
 * Builds a request for one page of up to 100 entries for the guild-invite friend list, sent to
 * "/line/friend_list_guild_invite". The caller passes the offset, and the response is handed back
 * as the raw dictionary.
 */
using System.Collections.Generic;

public class GetLinePlayableFriendListForGuildInviteRequest:MenuDefaultRequest<Dictionary<string,object>>
{

    const int LIMIT_NUM = 100;

    /// <summary>
    /// The offset is the caller's paging position, and the limit stays fixed at LIMIT_NUM, so later
    /// pages need offsets that step by 100.
    /// </summary>
    public GetLinePlayableFriendListForGuildInviteRequest( int offset )
    {
        AddParam( "userToken", LineSDKManager.UserToken());
        AddParam("offset",offset );
        AddParam( "limit",LIMIT_NUM);
        AddParam( "isPlayed", true );
        AddParam( "withProviderInfo", true );
    }

    override public string path{ get{ return "/line/friend_list_guild_invite"; } }

    override protected Dictionary<string,object> parseContents( object content )
    {
        // A cast with as gives null when the content is not a string-keyed dictionary, and the
        // method passes that null on without a check.
        Dictionary<string,object> args = content as Dictionary<string,object>;
        return args;
    }
}
