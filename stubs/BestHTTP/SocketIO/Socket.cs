// Stands in for BestHTTP's Socket.IO socket, packet, error and callback types (BestHTTP is not here).
// One SocketIOClient connection carries each namespace. Handshake cookies come from the cookie jar.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using BestHTTP.SocketIO.Events;
using SocketIOClient;
using SocketIOClient.Common;
using UnityEngine;

namespace BestHTTP.SocketIO.Events
{
    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}

namespace BestHTTP.SocketIO
{
    public enum SocketIOEventTypes
    {
        Unknown = -1,
        Connect = 0,
        Disconnect = 1,
        Event = 2,
        Ack = 3,
        Error = 4,
        BinaryEvent = 5,
        BinaryAck = 6
    }

    /// <summary>
    /// Only this code exists here, so every error reaches the callbacks as Internal; BestHTTP's
    /// enum has more codes.
    /// </summary>
    public enum SocketIOErrors
    {
        Internal = 4
    }

    public sealed class Error
    {
        public SocketIOErrors Code { get; private set; }
        public string Message { get; private set; }

        public Error(SocketIOErrors code, string msg)
        {
            Code = code;
            Message = msg;
        }

        public override string ToString()
        {
            return Code + ": " + Message;
        }
    }

    /// <summary>
    /// Holds only the event type and the attachments; BestHTTP's Packet also carries the namespace,
    /// the event name and the payload, which callbacks here cannot read.
    /// </summary>
    public sealed class Packet
    {
        public SocketIOEventTypes SocketIOEvent { get; private set; }
        public List<byte[]> Attachments { get; private set; }

        public int AttachmentCount
        {
            get { return Attachments.Count; }
        }

        internal Packet(SocketIOEventTypes type)
        {
            SocketIOEvent = type;
            Attachments = new List<byte[]>();
        }
    }

    public sealed class Socket
    {
        private readonly SocketManager manager;
        private readonly string nsp;
        private readonly Dictionary<string, List<SocketIOCallback>> callbacks = new Dictionary<string, List<SocketIOCallback>>();
        private SocketIOClient.SocketIO client;
        private Task sending = Task.CompletedTask;
        private bool isOpen;

        internal Socket(SocketManager manager, string nsp)
        {
            this.manager = manager;
            this.nsp = nsp;
        }

        public void On(string eventName, SocketIOCallback callback)
        {
            List<SocketIOCallback> list;
            if (!callbacks.TryGetValue(eventName, out list))
            {
                callbacks[eventName] = list = new List<SocketIOCallback>();
            }
            list.Add(callback);
        }

        public void On(SocketIOEventTypes type, SocketIOCallback callback)
        {
            On(type.ToString().ToLowerInvariant(), callback);
        }

        /// <summary>
        /// Without a connection the emit is dropped, and reserved names such as "connect" go out
        /// like any other name; BestHTTP throws on reserved names and keeps packets emitted before
        /// the connection opens, sending them once it does.
        /// </summary>
        public Socket Emit(string eventName, params object[] args)
        {
            SocketIOClient.SocketIO c = client;
            if (c != null)
            {
                // One send after another, so the server gets them in the order emitted.
                sending = sending.ContinueWith(_ => c.EmitAsync(eventName, args)).Unwrap();
            }
            return this;
        }

        /// <summary>Leaves the namespace; the disconnect callbacks run at once, as in BestHTTP.</summary>
        public void Disconnect()
        {
            SocketIOClient.SocketIO c = client;
            if (c == null)
            {
                return;
            }
            client = null;
            sending.ContinueWith(_ => c.DisconnectAsync()).Unwrap().ContinueWith(_ => c.Dispose());
            if (isOpen)
            {
                isOpen = false;
                Call("disconnect", new Packet(SocketIOEventTypes.Disconnect));
            }
        }

        internal void Open(Uri uri, SocketOptions options)
        {
            var io = new SocketIOOptions();
            io.Reconnection = options.Reconnection;
            io.ConnectionTimeout = options.Timeout;
            io.Transport = options.ConnectWith == Transports.TransportTypes.WebSocket ? TransportProtocol.WebSocket : TransportProtocol.Polling;
            string path = uri.AbsolutePath.TrimEnd('/');
            if (path.Length > 0)
            {
                io.Path = path;
            }
            List<Cookies.Cookie> cookies = Cookies.CookieJar.Get(uri);
            if (cookies.Count > 0)
            {
                io.ExtraHeaders = new Dictionary<string, string> { { "Cookie", string.Join("; ", cookies) } };
            }
            SocketIOClient.SocketIO c = new SocketIOClient.SocketIO(new Uri(uri.GetLeftPart(UriPartial.Authority) + nsp), io);
            client = c;
            c.OnConnected += (s, e) => Post(c, () =>
            {
                isOpen = true;
                Call("connect", new Packet(SocketIOEventTypes.Connect));
            });
            // Clearing client makes Post drop every later event of this client, so a dropped
            // connection stays closed here; BestHTTP's manager reconnects by itself when
            // reconnection is on.
            c.OnDisconnected += (s, reason) => Post(c, () =>
            {
                client = null;
                if (isOpen)
                {
                    isOpen = false;
                    Call("disconnect", new Packet(SocketIOEventTypes.Disconnect));
                }
            });
            c.OnError += (s, message) => Post(c, () => CallError(message));
            c.OnAny((name, context) =>
            {
                object[] args;
                Packet packet = Read(context, out args);
                Post(c, () => Call(name, packet, args));
                return Task.CompletedTask;
            });
            sending = c.ConnectAsync().ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    Post(c, () => CallError(t.Exception.GetBaseException().Message));
                }
            });
        }

        // Events of a connection that was closed since are dropped.
        private void Post(SocketIOClient.SocketIO c, Action action)
        {
            manager.Post(() =>
            {
                if (client == c)
                {
                    action();
                }
            });
        }

        private void CallError(string message)
        {
            Call("error", new Packet(SocketIOEventTypes.Error), new Error(SocketIOErrors.Internal, message));
        }

        private void Call(string eventName, Packet packet, params object[] args)
        {
            List<SocketIOCallback> list;
            if (!callbacks.TryGetValue(eventName, out list))
            {
                return;
            }
            foreach (SocketIOCallback callback in list.ToArray())
            {
                // BestHTTP logs what a callback throws and goes on.
                try
                {
                    callback(this, packet, args);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // The event's arguments as BestHTTP gives them: JSON as dictionaries and lists, and each
        // binary placeholder as its attachment.
        private static Packet Read(IEventContext context, out object[] args)
        {
            var attachments = new List<byte[]>();
            using (JsonDocument doc = JsonDocument.Parse(context.RawText))
            {
                int count = doc.RootElement.GetArrayLength() - 1;
                args = new object[count];
                for (int i = 0; i < count; i++)
                {
                    JsonElement arg = doc.RootElement[i + 1];
                    JsonElement placeholder;
                    if (arg.ValueKind == JsonValueKind.Object && arg.TryGetProperty("_placeholder", out placeholder))
                    {
                        args[i] = context.GetValue<byte[]>(i);
                        attachments.Add((byte[])args[i]);
                    }
                    else
                    {
                        args[i] = ToObject(arg);
                    }
                }
            }
            var packet = new Packet(attachments.Count > 0 ? SocketIOEventTypes.BinaryEvent : SocketIOEventTypes.Event);
            packet.Attachments.AddRange(attachments);
            return packet;
        }

        private static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dic = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        dic[p.Name] = ToObject(p.Value);
                    }
                    return dic;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
