// Stand-in for the game's server (not here): plain HTTP on 127.0.0.1 for the game's request layer
// (AppConfig.SERVER_URL). Each POST path is answered from the request's own parameters and the data
// file beside this one (GameServerData.json); GETs of the image paths the data file lists answer a
// blank PNG of the listed size. No game rules are rebuilt here. Tests and the host's part start it:
//   var server = new GameServer(); server.Start(); AppConfig.SERVER_URL = server.Url; ... server.Stop();
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public class GameServer : IDisposable
{
    readonly JsonObject data;
    readonly Dictionary<string, string> replies = new Dictionary<string, string>();
    readonly List<KeyValuePair<string, string>> received = new List<KeyValuePair<string, string>>();
    HttpListener listener;
    int nextGuildId;

    public int Port { get; private set; }

    public string Url { get { return "http://127.0.0.1:" + Port; } }

    /// <summary>Port 0 takes a free one.</summary>
    public GameServer(int port = 0)
    {
        Port = port;
        using (var stream = typeof(GameServer).Assembly.GetManifestResourceStream("GameServerData.json"))
        using (var reader = new StreamReader(stream))
        {
            data = JsonNode.Parse(reader.ReadToEnd()).AsObject();
        }
        nextGuildId = (int)data["nextGuildId"];
    }

    /// <summary>Answers the path with this JSON from now on instead of the data file.</summary>
    public void SetReply(string path, string json)
    {
        lock (replies) replies[path] = json;
    }

    /// <summary>Serves a blank PNG of the size at the path.</summary>
    public void AddImage(string path, int width, int height)
    {
        lock (data) data["images"][path] = new JsonArray(width, height);
    }

    /// <summary>The requests received so far: path and JSON body.</summary>
    public List<KeyValuePair<string, string>> Received
    {
        get { lock (received) return received.ToList(); }
    }

    public void Start()
    {
        if (Port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        listener = new HttpListener();
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start();
    }

    public void Stop()
    {
        if (listener == null) return;
        listener.Close();
        listener = null;
    }

    public void Dispose() { Stop(); }

    void Serve()
    {
        var current = listener;
        while (current.IsListening)
        {
            HttpListenerContext context;
            try { context = current.GetContext(); }
            catch (Exception) { return; }
            try { Answer(context); }
            catch (Exception e)
            {
                // The client or the listener may be gone already: then there is no one to tell.
                try { Write(context, 500, "application/json", Encoding.UTF8.GetBytes(Error(e.Message))); }
                catch (Exception) { }
            }
        }
    }

    void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        if (context.Request.HttpMethod == "GET")
        {
            JsonNode size;
            lock (data) size = data["images"][path]?.DeepClone();
            if (size == null) Write(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
            else Write(context, 200, "image/png", Png((int)size[0], (int)size[1]));
            return;
        }
        string body;
        using (var reader = new StreamReader(context.Request.InputStream)) body = reader.ReadToEnd();
        lock (received) received.Add(new KeyValuePair<string, string>(path, body));
        var param = string.IsNullOrEmpty(body) ? new JsonObject() : JsonNode.Parse(body).AsObject();

        string reply;
        lock (replies) replies.TryGetValue(path, out reply);
        if (reply == null) reply = Reply(path, param);
        if (reply == null) Write(context, 404, "application/json", Encoding.UTF8.GetBytes(Error("unknown path " + path)));
        else Write(context, 200, "application/json", Encoding.UTF8.GetBytes(reply));
    }

    string Reply(string path, JsonObject param)
    {
        lock (data)
        {
            switch (path)
            {
                case "/line/friend_list":
                case "/line/friend_list_guild_invite":
                    {
                        var friends = data["friends"].AsArray();
                        int offset = (int)param["offset"];
                        int limit = (int)param["limit"];
                        var slice = new JsonArray(friends.Skip(offset).Take(limit).Select(f => f.DeepClone()).ToArray());
                        return new JsonObject { ["friendList"] = slice, ["totalCount"] = friends.Count }.ToJsonString();
                    }
                case "/friend/apply":
                    {
                        int userId = (int)param["userId"];
                        bool full = data["friendApplyFullUserIds"].AsArray().Any(id => (int)id == userId);
                        return new JsonObject { ["result"] = !full }.ToJsonString();
                    }
                case "/guild/create":
                    {
                        var user = new JsonObject { ["guildId"] = nextGuildId++, ["name"] = param["name"]?.DeepClone() };
                        return new JsonObject { ["user"] = user }.ToJsonString();
                    }
                case "/multi/end":
                    {
                        // The quest's result as the data file holds it; a quest it lacks is unknown.
                        var result = data["multiEnd"][((int)param["questId"]).ToString()];
                        return result == null ? null : result.ToJsonString();
                    }
                default:
                    var reply = data["replies"][path];
                    return reply == null ? null : reply.ToJsonString();
            }
        }
    }

    static string Error(string message)
    {
        return new JsonObject { ["error"] = message }.ToJsonString();
    }

    static void Write(HttpListenerContext context, int status, string type, byte[] bytes)
    {
        context.Response.StatusCode = status;
        context.Response.ContentType = type;
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    // A white RGBA PNG.
    static byte[] Png(int width, int height)
    {
        var raw = new MemoryStream();
        for (int y = 0; y < height; y++)
        {
            raw.WriteByte(0);
            for (int x = 0; x < width * 4; x++) raw.WriteByte(255);
        }
        var packed = new MemoryStream();
        using (var z = new ZLibStream(packed, CompressionLevel.Fastest, true)) raw.WriteTo(z);

        var png = new MemoryStream();
        png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
        var header = new MemoryStream();
        WriteInt(header, width);
        WriteInt(header, height);
        header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
        Chunk(png, "IHDR", header.ToArray());
        Chunk(png, "IDAT", packed.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void Chunk(Stream png, string type, byte[] content)
    {
        WriteInt(png, content.Length);
        var typed = Encoding.ASCII.GetBytes(type).Concat(content).ToArray();
        png.Write(typed, 0, typed.Length);
        WriteInt(png, (int)Crc(typed));
    }

    static void WriteInt(Stream s, int value)
    {
        s.WriteByte((byte)(value >> 24));
        s.WriteByte((byte)(value >> 16));
        s.WriteByte((byte)(value >> 8));
        s.WriteByte((byte)value);
    }

    static uint Crc(byte[] bytes)
    {
        uint crc = 0xFFFFFFFF;
        foreach (byte b in bytes)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        return ~crc;
    }
}
