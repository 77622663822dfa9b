/*
 * Starts a Node socket.io room server once for the whole test class and drives SIONetwork clients
 * against it by running player-loop frames until their callbacks fire. The fixture finds the
 * server directory by walking up from the test output directory. It reads the room table that
 * directory holds so tests can look up room keys, and it takes the port from the first line the
 * process prints. Each test connects clients with a session cookie, joins rooms through JoinParams
 * and asserts on what the callbacks received. Dispose closes every client made by Connect, and
 * errors or exceptions logged during a test are collected so the test can assert there were none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using BestHTTP.Cookies;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The room server stand-in (stubs/RoomServer) on 127.0.0.1 at a free port, for one test class.</summary>
public sealed class RoomServer : IDisposable
{
    /// <summary>
    /// Dispose closes this process's standard input, then waits up to three seconds before killing
    /// it together with its child processes.
    /// </summary>
    private readonly Process process;
    /// <summary>
    /// Socket.IO endpoint. The port is the second space-separated word of the server's first output
    /// line.
    /// </summary>
    public readonly string Url;
    /// <summary>
    /// Parsed rooms.json from the server's own directory, which RoomKey searches by room id.
    /// </summary>
    private readonly JObject data;

    public RoomServer()
    {
        string dir = AppContext.BaseDirectory;
        // Climbs one directory at a time. At the root GetDirectoryName returns null, and the
        // search then ends with an exception instead of looping forever.
        while (!File.Exists(Path.Combine(dir, "stubs/RoomServer/server.js")))
        {
            dir = Path.GetDirectoryName(dir) ?? throw new InvalidOperationException("stubs/RoomServer not found");
        }
        data = JObject.Parse(File.ReadAllText(Path.Combine(dir, "stubs/RoomServer/rooms.json")));
        // Standard output is redirected so the port line can be read, and standard input so
        // Dispose can close it. Redirection requires UseShellExecute to be false.
        var info = new ProcessStartInfo("node", "server.js")
        {
            WorkingDirectory = Path.Combine(dir, "stubs/RoomServer"),
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false
        };
        process = Process.Start(info);
        var line = process.StandardOutput.ReadLineAsync();
        // Waits at most 15 seconds for the first line. A null result means the output closed
        // before anything was printed.
        if (!line.Wait(15000) || line.Result == null)
        {
            // A constructor that throws leaves no fixture for xUnit to dispose, so the started
            // process is cleaned up here first.
            Dispose();
            throw new InvalidOperationException("room server did not start (npm ci in stubs/RoomServer?)");
        }
        Url = "http://127.0.0.1:" + line.Result.Split(' ')[1] + "/socket.io/";
    }

    /// <summary>A room's key, as the game server would hand it out with the room.</summary>
    public string RoomKey(int roomId)
    {
        // JSONPath filter on roomId. No matching room gives a null token, which casts to a null
        // string. Several matching rooms make SelectToken throw.
        return (string)data.SelectToken("rooms[?(@.roomId == " + roomId + ")].roomKey");
    }

    public void Dispose()
    {
        // Closing input first gives the process a chance to exit by itself before the three-second
        // kill.
        process.StandardInput.Close();
        if (!process.WaitForExit(3000))
        {
            process.Kill(true);
        }
        process.Dispose();
    }
}

/// <summary>
/// The same server process serves every test in the class, while each test opens and closes its own
/// clients.
/// </summary>
public class SIONetworkTest : SceneTest, IClassFixture<RoomServer>
{
    private readonly RoomServer server;
    /// <summary>
    /// Every client made by Connect, closed in Dispose even if the test already closed it.
    /// </summary>
    private readonly List<SIONetwork> clients = new List<SIONetwork>();
    /// <summary>
    /// Messages of logged errors and exceptions, which tests assert to be empty.
    /// </summary>
    private readonly List<string> errors = new List<string>();

    public SIONetworkTest(RoomServer server)
    {
        this.server = server;
        // Subscribed before the scene loads, so errors raised while loading are also caught.
        Application.logMessageReceived += OnLog;
        SceneManager.LoadScene("BattleScene");
        // Turned off so messages reach callbacks as they arrive. The replay tests switch it on
        // themselves.
        SystemManager.Instance.appData.RunStackObservationEnable = false;
    }

    public override void Dispose()
    {
        foreach (var client in clients)
        {
            client.Close();
        }
        Application.logMessageReceived -= OnLog;
        SceneManager.LoadScene("");
        base.Dispose();
    }

    private void OnLog(string condition, string trace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception)
        {
            errors.Add(condition);
        }
    }

    // Runs frames until the condition holds, 10 seconds at most.
    private static bool Pump(Func<bool> done)
    {
        var watch = Stopwatch.StartNew();
        // The condition is checked before each frame, so one that already holds returns at once
        // without running a frame. The 5 ms sleep gives network threads time between frames.
        while (!done())
        {
            if (watch.ElapsedMilliseconds > 10000)
            {
                // A timeout returns false, and every caller wraps Pump in Assert.True.
                return false;
            }
            PlayerLoop.Frame();
            Thread.Sleep(5);
        }
        return true;
    }

    // The session cookie stands for the login that tells the room server who connects.
    private SIONetwork Connect(string session, int userId, string name)
    {
        // The cookie jar is global and keyed by URL. Each Connect overwrites "sid", so the new
        // connection carries the session given here.
        CookieJar.Set(new Uri(server.Url), new Cookie("sid", session));
        var net = new SIONetwork(userId, name);
        clients.Add(net);
        net.Connect(server.Url, "/room");
        // Passes the IsConnected method as the condition and fails the test if no connection is
        // made within the pump limit.
        Assert.True(Pump(net.IsConnected));
        return net;
    }

    private static Dictionary<string, object> JoinParams(int roomId, string roomKey, int partyId)
    {
        // Every join uses deck 5; only room, key and party vary.
        return new Dictionary<string, object> { { "roomId", roomId }, { "roomKey", roomKey }, { "partyId", partyId }, { "deckId", 5 } };
    }

    [Fact]
    public void TwoPlayersJoinPublishAndOneLeaves()
    {
        var alice = Connect("session-1", 101, "Alice");
        SIONetwork.Room aliceRoom = null;
        var aliceSaw = new List<SIONetwork.Player>();
        var states = new List<SIONetwork.Room.STATUS>();
        alice.OnRoomJoined = r => aliceRoom = r;
        alice.OnPlayerJoined = p => aliceSaw.Add(p);
        alice.OnRoomStateChanged = s => states.Add(s);
        // The first player joins room 1 alone. It becomes host, its only state change is WAITING,
        // and no player-joined callback fires for itself.
        alice.JoinRoom(JoinParams(1, server.RoomKey(1), 1));
        Assert.True(Pump(() => aliceRoom != null));
        Assert.Equal(1, aliceRoom.Id);
        Assert.Same(alice.LocalPlayer, aliceRoom.HostPlayer);
        Assert.True(alice.LocalPlayer.IsHost && alice.LocalPlayer.IsMyself);
        Assert.Equal(new[] { SIONetwork.Room.STATUS.WAITING }, states);
        Assert.True(aliceRoom.Chat);
        Assert.Empty(aliceSaw);

        var bob = Connect("session-2", 102, "Bob");
        SIONetwork.Room bobRoom = null;
        var bobSaw = new List<string>();
        var bobLeft = new List<string>();
        SIONetwork.Player bobHost = null;
        SIONetwork.Message published = null;
        bob.OnRoomJoined = r => bobRoom = r;
        bob.OnPlayerJoined = p => bobSaw.Add(p.Name);
        bob.OnPlayerLeaved = p => bobLeft.Add(p.Name);
        bob.OnRoomHostChanged = p => bobHost = p;
        bob.OnPublish = m => published = m;
        bob.JoinRoom(JoinParams(1, server.RoomKey(1), 2));
        // Waits for both sides: the second player's join and the first player's notice of it.
        Assert.True(Pump(() => bobRoom != null && aliceSaw.Count == 1));
        Assert.Equal(new[] { "Alice", "Bob" }, bobRoom.PlayerList.ConvertAll(p => p.Name));
        Assert.Equal("Alice", bobRoom.HostPlayer.Name);
        Assert.False(bob.LocalPlayer.IsHost);
        Assert.Equal(new[] { "Alice" }, bobSaw);
        var seenBob = aliceSaw[0];
        Assert.Equal(102, seenBob.Id);
        // Joined with party 2 while the first player is in party 1.
        Assert.False(seenBob.IsMyParty);
        // party 2 and job type 7 (rooms.json) read as 27
        Assert.Equal(27, seenBob.UniqueId);
        Assert.Equal(2, aliceRoom.PlayerList.Count);

        alice.Publish(new Dictionary<string, object> { { "command", "attack" }, { "damage", 120 } });
        Assert.True(Pump(() => published != null));
        Assert.Equal("attack", published.Param.GetString("command"));
        Assert.Equal(120, published.Param.GetInt("damage"));

        // The host's connection closes. The remaining player sees it leave and then becomes host,
        // and the pump waits for that last step.
        alice.Close();
        Assert.True(Pump(() => bobHost != null));
        Assert.Equal(new[] { "Alice" }, bobLeft);
        Assert.Same(bob.LocalPlayer, bobHost);
        Assert.True(bob.LocalPlayer.IsHost);
        Assert.Equal(new[] { "Bob" }, bob.CurrentRoom.PlayerList.ConvertAll(p => p.Name));
        Assert.Empty(errors);
    }

    [Fact]
    public void AReportFinishesTheRoomAndAMatchingMovesBothPlayersOut()
    {
        var seen = new Dictionary<SIONetwork, string>();
        int moves = 0, unexpected = 0;
        // Both players join room 1 in party 1, one after the other, each waiting for its own room.
        foreach (var net in new[] { Connect("session-1", 101, "Alice"), Connect("session-2", 102, "Bob") })
        {
            seen[net] = "";
            // Each state name and a space are appended, so the final string keeps the order in
            // which states arrived.
            net.OnRoomStateChanged = s => seen[net] += s + " ";
            net.OnRoomMove = m => moves++;
            net.OnDisconnect = () => unexpected++;
            net.JoinRoom(JoinParams(1, server.RoomKey(1), 1));
            Assert.True(Pump(() => net.CurrentRoom != null));
        }
        var results = new List<object> { new Dictionary<string, object> { { "partyId", 1 }, { "resultTypeId", 2 } } };
        // The first client reports that party 1 got result type 2. The other client is expected to
        // see FINISHED with that list as its battle result.
        clients[0].Emit(SIONetwork.EMIT.PVP_REPORT, message: new Dictionary<string, object> { { "partyBattleResultTypeList", results } });
        Assert.True(Pump(() => clients[1].CurrentRoom.State == SIONetwork.Room.STATUS.FINISHED));
        Assert.Equal(2, clients[1].CurrentRoom.BattleResult[0].GetInt("resultTypeId"));

        clients[1].Emit(SIONetwork.EMIT.PVP_MATCHING);
        // A matching request moves both players out, which ends with both clients disconnected.
        Assert.True(Pump(() => !clients[0].IsConnected() && !clients[1].IsConnected()));
        // A set with one element means both clients saw the same state sequence.
        Assert.Equal(new[] { "WAITING FINISHED MATCHING MATCHIED " }, new HashSet<string>(seen.Values));
        Assert.Equal(2, moves);
        // Zero shows that leaving through a room move never raised OnDisconnect.
        Assert.Equal(0, unexpected);
        Assert.Empty(errors);
    }

    [Fact]
    public void RoomInfoHeldDuringSceneLoadIsReplayedByRunStackMessage()
    {
        var alice = Connect("session-1", 101, "Alice");
        var aliceSaw = new List<string>();
        SIONetwork.Message barrier = null;
        alice.OnPlayerJoined = p => aliceSaw.Add(p.Name);
        alice.OnPublish = m => barrier = m;
        alice.JoinRoom(JoinParams(2, server.RoomKey(2), 1));
        Assert.True(Pump(() => alice.CurrentRoom != null));

        // From here on, room messages for the first player are held while the loading scene is up.
        SceneManager.LoadScene("LoadingScene");
        SystemManager.Instance.appData.RunStackObservationEnable = true;
        var bob = Connect("session-2", 102, "Bob");
        bob.JoinRoom(JoinParams(2, server.RoomKey(2), 1));
        Assert.True(Pump(() => bob.CurrentRoom != null));
        var carol = Connect("session-3", 103, "Carol");
        carol.JoinRoom(JoinParams(2, server.RoomKey(2), 2));
        Assert.True(Pump(() => carol.CurrentRoom != null));
        // A publish is never held, and reaches Alice after both room_info messages.
        carol.Publish(new Dictionary<string, object> { { "ready", true } });
        // The pump waits for the publish because held messages fire no callback to wait on.
        Assert.True(Pump(() => barrier != null));
        SceneManager.LoadScene("BattleScene");
        PlayerLoop.Run(3);
        // Loading the battle scene and running frames replays nothing by itself.
        Assert.Empty(aliceSaw);
        Assert.Single(alice.CurrentRoom.PlayerList);

        // The replay delivers the held joins in arrival order and switches observation off.
        alice.RunStackMessage();
        Assert.Equal(new[] { "Bob", "Carol" }, aliceSaw);
        Assert.Equal(3, alice.CurrentRoom.PlayerList.Count);
        Assert.False(SystemManager.Instance.appData.RunStackObservationEnable);
        // A second call replays nothing, because the held messages were used up by the first.
        alice.RunStackMessage();
        Assert.Equal(2, aliceSaw.Count);
    }

    [Fact]
    public void RoomErrorHeldDuringSceneLoadIsReplayedByRunStackMessage()
    {
        var alice = Connect("session-1", 101, "Alice");
        SIONetwork.Message roomError = null;
        alice.OnRoomError = m => roomError = m;
        alice.JoinRoom(JoinParams(1, server.RoomKey(1), 1));
        Assert.True(Pump(() => alice.CurrentRoom != null));

        SceneManager.LoadScene("LoadingScene");
        SystemManager.Instance.appData.RunStackObservationEnable = true;
        // Room 99 with room 1's key gives a room-not-found error, which is held while loading.
        alice.JoinRoom(JoinParams(99, server.RoomKey(1), 1));
        // The held errors are private, so reflection is the only way to see one arrive before it
        // is replayed.
        var held = (ICollection)typeof(SIONetwork).GetField("_roomErrorMsgStack", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(alice);
        Assert.True(Pump(() => held.Count == 1));
        SceneManager.LoadScene("BattleScene");
        Assert.Null(roomError);

        alice.RunStackMessage();
        Assert.Equal("room not found", roomError?.Param.GetString("message"));
    }

    [Fact]
    public void AnOldConnectionDroppingWhileARoomMoveConnectsWithNoDisconnectSubscriberClosesCleanly()
    {
        var alice = Connect("session-1", 101, "Alice");
        alice.JoinRoom(JoinParams(1, server.RoomKey(1), 1));
        Assert.True(Pump(() => alice.CurrentRoom != null));
        // The move connects anew at once; the server drops the old connection while that connects.
        alice.OnRoomMove = m => alice.Connect(server.Url, "/room");
        alice.Emit(SIONetwork.EMIT.PVP_MATCHING);
        // Stops early once an error is logged, so the failure shows up as that error and not as a
        // timeout.
        Assert.True(Pump(() => alice.GetConnectionState() == SIONetwork.CONNECTION.NONE || errors.Count > 0));
        Assert.Empty(errors);
        Assert.Null(alice.CurrentRoom);
    }

    [Fact]
    public void RoomErrorReachesOnRoomErrorAndAWrongRoomKeyJoinsNothing()
    {
        var alice = Connect("session-1", 101, "Alice");
        SIONetwork.Message roomError = null;
        alice.OnRoomError = m => roomError = m;
        // An unknown room with a valid key gives room_error and leaves the client with no room.
        alice.JoinRoom(JoinParams(99, server.RoomKey(3), 1));
        Assert.True(Pump(() => roomError != null));
        Assert.Equal("room_error", roomError.EventName);
        Assert.Equal("room not found", roomError.Param.GetString("message"));
        Assert.Null(alice.CurrentRoom);

        var aliceSaw = new List<string>();
        alice.OnPlayerJoined = p => aliceSaw.Add(p.Name);
        alice.JoinRoom(JoinParams(3, server.RoomKey(3), 1));
        Assert.True(Pump(() => alice.CurrentRoom != null));

        var bob = Connect("session-2", 102, "Bob");
        bool bobJoined = false;
        SIONetwork.Message bobPublish = null;
        bob.OnRoomJoined = r => bobJoined = true;
        bob.OnPublish = m => bobPublish = m;
        bob.JoinRoom(JoinParams(3, server.RoomKey(1), 1));
        // The host is told of the second player even though he joined with room 1's key and never
        // got OnRoomJoined.
        Assert.True(Pump(() => aliceSaw.Count == 1));
        alice.Publish(new Dictionary<string, object> { { "command", "wait" } });
        Assert.True(Pump(() => bobPublish != null));
        // Nothing sent under room 3's key reads with Bob's key: he has no room and nothing threw.
        Assert.Null(bobPublish.Param);
        Assert.False(bobJoined);
        Assert.Null(bob.CurrentRoom);
        Assert.Empty(errors);
    }
}
