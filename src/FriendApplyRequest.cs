using System.Collections.Generic;

/// <summary>
/// Sends a friend request to the user. The reply's "result" is false when the other player's
/// requests are full.
/// </summary>
public class FriendApplyRequest : MenuDefaultRequest<Dictionary<string, object>>
{
    public FriendApplyRequest(int userId)
    {
        AddParam("userId", userId);
    }

    public override string path { get { return "/friend/apply"; } }

    protected override Dictionary<string, object> parseContents(object content)
    {
        return content as Dictionary<string, object>;
    }
}
