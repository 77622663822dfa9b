/*
 * Checks the request layer against the test server. Friend-list requests return the server's list
 * from their offset, and an animated blocking request swallows taps until its reply is handled on
 * the next frame. Failed requests, by HTTP error or by no connection, reach OnErrorResult and log
 * an error. Replies are handled during PlayerLoop.Frame, so every callback is asserted only after
 * a frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RequestLayerTest : ServerSceneTest
{
    // The LINE friend-list requests
    [Fact]
    public void FriendListRequestsAnswerTheSliceFromTheirOffset()
    {
        Dictionary<string, object> page = null;
        Dictionary<string, object> invitePage = null;
        // Offset 1 returns the friends from the second one on; the guild invite request at offset
        // 0 returns all three.
        var request = new GetLinePlayableFriendListRequest(1);
        request.OnResult = r => page = r;
        var inviteRequest = new GetLinePlayableFriendListForGuildInviteRequest(0);
        inviteRequest.OnResult = r => invitePage = r;
        MenuRequestFacade.Instance.SendAnimatedBlockClickingRequest(request);
        MenuRequestFacade.Instance.SendAnimatedBlockClickingRequest(inviteRequest);
        PlayerLoop.Frame();

        Assert.Equal(new[] { "U002", "U003" }, page.GetDictionaryList("friendList").ConvertAll(f => f.GetString("userKey")));
        Assert.Equal(3, invitePage.GetDictionaryList("friendList").Count);
        // The body sent to /line/friend_list is parsed back to check the limit and token it
        // carried.
        var sent = (Dictionary<string, object>)CollectionExtension.FromJsonString(server.Received.Find(r => r.Key == "/line/friend_list").Value);
        Assert.Equal(100, sent.GetInt("limit"));
        Assert.Equal(LineSDKManager.UserToken(), sent.GetString("userToken"));
        Assert.Contains(server.Received, r => r.Key == "/line/friend_list_guild_invite");
    }

    [Fact]
    public void TapsAreBlockedUntilTheReplyArrives()
    {
        var button = new GameObject("button").AddComponent<UIButton>();
        int clicks = 0;
        // EventDelegate.Set replaces any handlers with the counter.
        EventDelegate.Set(button.onClick, () => clicks++);
        bool applied = false;
        var request = new FriendApplyRequest(9001);
        request.OnResult = r => applied = r.GetBool("result");

        MenuRequestFacade.Instance.SendAnimatedBlockClickingRequest(request);
        // The click sent before the reply is swallowed by the block.
        UICamera.Click(button.gameObject);
        Assert.Equal(0, clicks);

        // After the frame handles the reply, the block is gone and the next click counts.
        PlayerLoop.Frame();
        UICamera.Click(button.gameObject);
        Assert.True(applied);
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void ErrorRepliesAndFailedConnectionsReachOnErrorResult()
    {
        var errors = new List<string>();
        Application.logMessageReceived += (text, trace, type) => { if (type == LogType.Error) errors.Add(text); };
        int results = 0, failures = 0;

        // A path the server doesn't know answers 404.
        AppConfig.SERVER_URL = server.Url + "/unknown";
        var request = new MissionReceiveAllRequest();
        request.OnResult = r => results++;
        request.OnErrorResult = () => failures++;
        request.Send();
        PlayerLoop.Frame();
        // The 404 is logged together with the request path.
        Assert.StartsWith("Request /mission/receive_all failed: 404", errors[0]);

        // No server: the connection fails. Without OnErrorResult it is only logged.
        server.Stop();
        // After Stop the URL points at a closed port, so both connections fail.
        AppConfig.SERVER_URL = server.Url;
        request = new MissionReceiveAllRequest();
        request.OnResult = r => results++;
        request.OnErrorResult = () => failures++;
        request.Send();
        // MenuQuestRequest has no OnErrorResult, so its failure adds a logged error but no failure
        // count.
        new MenuQuestRequest().Send();
        PlayerLoop.Frame();

        Assert.Equal(0, results);
        // Two failures: the 404 and the refused connection of the mission requests.
        Assert.Equal(2, failures);
        // Three errors: the 404 and one for each of the two failed connections.
        Assert.Equal(3, errors.Count);
    }
}
