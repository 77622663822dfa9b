/*
 * Checks the C# side of the native binding layer against a fake native side. The fake's state
 * (notices, banners, white-listed users, the current user id and the detection result) is set
 * through TridentPINVOKE and cleared by the constructor. Requests go through the shared
 * NetworkManager to a local GameServer, and their callbacks are checked only after PlayerLoop has
 * run. Configurations are checked by setting values and reading them back. The notice and
 * detection services wrap a handle from CreateService, and their callbacks are checked after one
 * PlayerLoop.Frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Trident;
using UnityEngine;
using Xunit;

public class TridentTest : SceneTest
{
    /// <summary>
    /// xUnit creates a new instance of the class for each test, so this reset runs before every
    /// test and keeps fake native state from carrying over between tests.
    /// </summary>
    public TridentTest()
    {
        TridentPINVOKE.Reset();
    }

    [Fact]
    public void SendsGetTheServersAnswersOnTheLoopAndAThrowingCallbackIsLoggedAndDropped()
    {
        var server = new GameServer();
        server.Start();
        var answered = new List<string>();
        var logs = new List<string>();
        Application.LogCallback onLog = (message, trace, type) => logs.Add(message);
        Application.logMessageReceived += onLog;
        // Keeps the id of the thread that runs the loop, so the callback can report whether it was
        // called on that same thread.
        int loopThread = Environment.CurrentManagedThreadId;
        // Throws with the status and body so that the one logged message can be compared with "404
        // not found".
        NetworkManager.NetworkResponseCallbackDelegate throwing = response => throw new InvalidOperationException(response.getStatusCode() + " " + response.getBody());
        try
        {
            // An image path it lists answers a PNG: its signature is "PNG" after the first byte.
            NetworkManager.getSharedNetworkManager().send(new NetworkRequest(server.Url + "/images/banner_01.png"),
                response => answered.Add(response.getStatusCode() + " " + response.getBody().Substring(1, 3) + (Environment.CurrentManagedThreadId == loopThread ? " on the loop" : " elsewhere")));
            NetworkManager.getSharedNetworkManager().send(new NetworkRequest(server.Url + "/missing"), throwing);

            // Polls with a 5 ms sleep, up to the limit of 400, until both the good answer and
            // exactly one log line have arrived. The exception from the throwing callback must not
            // stop the loop from getting there.
            Assert.True(PlayerLoop.RunUntil(() => { Thread.Sleep(5); return answered.Count == 1 && logs.Count == 1; }, 400));
        }
        finally
        {
            // Unhooked in finally so that a failed assert neither leaves this handler collecting
            // later logs nor leaves the server running.
            Application.logMessageReceived -= onLog;
            server.Stop();
        }

        // Status 200, body characters 1 to 3 giving "PNG", and the thread check giving "on the
        // loop".
        Assert.Equal(new[] { "200 PNG on the loop" }, answered);
        Assert.Equal(new[] { "404 not found" }, logs);
        // Reads the private static map of waiting callbacks through reflection. The throwing
        // callback must be gone from its values once it has run and thrown.
        var pending = (IDictionary)typeof(NetworkManager).GetField("_pendingCallbacks", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Assert.DoesNotContain(throwing, pending.Values.Cast<Delegate>());
    }

    [Fact]
    public void ConfigurationsReadBackAsSet()
    {
        var network = new NetworkConfiguration();
        // Each setter returns the configuration, so the calls chain.
        network.setMaximumOperationNumber(6).setMaximumCacheSize(2048).setTimeout(15);
        // No phase is set here, so reading back Phase.Alpha checks the default phase.
        var nelo = new NeloConfiguration().setProjectName("battle").setServerDomain("127.0.0.1").setServerPort(10006).setStabilityKey("key");
        var naver = new NaverAdapterConfiguration("consumer", "secret").setConsumerSecret("secret2");

        Assert.Equal(6, network.getMaximumOperationNumber());
        Assert.Equal(2048L, network.getMaximumCacheSize());
        Assert.Equal(15, network.getTimeOut());
        // Compared as object arrays so that one assert covers all five getters, with the port as
        // an int and the phase as the enum.
        Assert.Equal(new object[] { "battle", "127.0.0.1", 10006, "key", Phase.Alpha },
            new object[] { nelo.getProjectName(), nelo.getServerDomain(), nelo.getServerPort(), nelo.getStabilityKey(), nelo.getApplicationPhase() });
        Assert.Equal("consumer", naver.getConsumerKey());
        Assert.Equal("secret2", naver.getConsumerSecret());
        Assert.False(naver.isNull());
        // Null() gives a configuration that reports itself as null, unlike one built from a key
        // and a secret.
        Assert.True(NaverAdapterConfiguration.Null().isNull());

        // The copy starts equal to the original. Changing only its timeout must make OpNotEqual
        // true and leave the original at 15, so the copy holds its own values. This relies on the
        // default timeout differing from 15.
        var copy = new NetworkConfiguration(network);
        Assert.True(copy.Equals(network));
        copy.setTimeout(NetworkConfiguration.DEFAULT_TIMEOUT_SECONDS);
        Assert.True(copy.OpNotEqual(network));
        Assert.Equal(15, network.getTimeOut());
    }

    [Fact]
    public void NullArgumentsSurfaceAsExceptions()
    {
        // Null arguments must surface as ArgumentNullException in C#. The check below makes sure
        // no pending native exception is left to be thrown by a later call.
        Assert.Throws<ArgumentNullException>(() => new NaverAdapterConfiguration(null, "secret"));
        Assert.Throws<ArgumentNullException>(() => new NeloConfiguration().CopyData(null));
        Assert.False(TridentPINVOKE.SWIGPendingException.Pending);
    }

    [Fact]
    public void NoticesAndBannersReachTheCallback()
    {
        // Registers two notices of different types and one banner at the "top" spot.
        TridentPINVOKE.RegisterNotice(101, (int)LCNoticeServiceType.Notice);
        TridentPINVOKE.RegisterNotice(102, (int)LCNoticeServiceType.Maintenance);
        TridentPINVOKE.RegisterBanner("top", "event banner");
        var notice = new LCNoticeService(TridentPINVOKE.CreateService((int)ServiceType.LCNotice));
        var ids = new List<long>();
        bool answeredWell = false;
        int emptyCount = -1, bannerCount = -1, noBannerCount = -1;

        // Filters on Maintenance only, so of ids 101 and 102 only 102 comes back.
        notice.getNotice(true, new[] { LCNoticeServiceType.Maintenance }, (ok, payload, error) =>
        {
            answeredWell = ok && error == null;
            for (int i = 0; i < payload.getNotificationCount(); i++) ids.Add(payload.getNotificationId(i));
        });
        // An empty type filter answers ok with a count of 0. The value -2 would mean failure, and
        // -1 that the callback never ran.
        notice.getNotice(false, new LCNoticeServiceType[0], (ok, payload, error) => emptyCount = ok ? payload.getNotificationCount() : -2);
        notice.getBanners("top", (ok, list, error) => bannerCount = list.Count);
        // "shop" has no banner, so the answer must be ok with an empty list rather than a failure.
        notice.getBanners("shop", (ok, list, error) => noBannerCount = ok ? list.Count : -2);
        // One frame is run before any assert, so that callbacks delivered on the loop have already
        // run.
        PlayerLoop.Frame();

        Assert.True(answeredWell);
        Assert.Equal(new[] { 102L }, ids);
        Assert.Equal(0, emptyCount);
        Assert.Equal(1, bannerCount);
        Assert.Equal(0, noBannerCount);
        Assert.Equal(ServiceType.LCNotice, notice.type());
    }

    [Fact]
    public void WhiteListCheckIsFalseUntilTheUserIsRegistered()
    {
        // The white-list check reads the fake's current user id and list on each call, so adding
        // "u1" after the service exists changes the answer.
        var notice = new LCNoticeService(TridentPINVOKE.CreateService((int)ServiceType.LCNotice));
        TridentPINVOKE.UserId = "u1";
        Assert.False(notice.isWhiteListUser());

        TridentPINVOKE.WhiteListUsers.Add("u1");
        Assert.True(notice.isWhiteListUser());
    }

    [Fact]
    public void DetectionReportsBothResults()
    {
        var litmus = new LitmusService(TridentPINVOKE.CreateService((int)ServiceType.Litmus));
        var results = new List<LitmusService.LitmusDetectionResult>();

        // The fake's default result is clear. Each detect is followed by a frame, so the results
        // arrive in order: clear first, then cheat after LitmusResult is set.
        litmus.detect(result => results.Add(result));
        PlayerLoop.Frame();
        TridentPINVOKE.LitmusResult = (int)LitmusService.LitmusDetectionResult.LitmusCheat;
        litmus.detect(result => results.Add(result));
        PlayerLoop.Frame();

        Assert.Equal(new[] { LitmusService.LitmusDetectionResult.LitmusClear, LitmusService.LitmusDetectionResult.LitmusCheat }, results);
    }
}
