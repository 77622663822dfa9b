// Stands in for BestHTTP's Socket.IO manager and options (BestHTTP is not here). The traffic goes
// through the SocketIOClient package. As in BestHTTP, callbacks run on the main thread: what the
// package receives on its threads is queued and run on each player-loop frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;

namespace BestHTTP.SocketIO.Transports
{
    public enum TransportTypes
    {
        Polling,
        WebSocket
    }
}

namespace BestHTTP.SocketIO
{
    public sealed class SocketOptions
    {
        public bool AutoConnect = true;
        public bool Reconnection = true;
        public TimeSpan Timeout = TimeSpan.FromSeconds(20);
        public Transports.TransportTypes ConnectWith = Transports.TransportTypes.Polling;
    }

    public sealed class SocketManager
    {
        private readonly Uri uri;
        private readonly SocketOptions options;
        private readonly Dictionary<string, Socket> sockets = new Dictionary<string, Socket>();
        private readonly ConcurrentQueue<Action> received = new ConcurrentQueue<Action>();

        public SocketManager(Uri uri, SocketOptions options)
        {
            this.uri = uri;
            this.options = options;
        }

        public Socket GetSocket(string nsp)
        {
            Socket socket;
            if (!sockets.TryGetValue(nsp, out socket))
            {
                socket = new Socket(this, nsp);
                sockets[nsp] = socket;
                // This stub connects only when a namespace's socket is first made, and then opens
                // every socket again; BestHTTP's manager instead opens from its constructor when
                // AutoConnect is set.
                if (options.AutoConnect)
                {
                    Open();
                }
            }
            return socket;
        }

        public void Open()
        {
            PlayerLoop.Tick -= Update;
            PlayerLoop.Tick += Update;
            foreach (Socket socket in sockets.Values)
            {
                socket.Open(uri, options);
            }
        }

        public void Close()
        {
            foreach (Socket socket in sockets.Values)
            {
                socket.Disconnect();
            }
            PlayerLoop.Tick -= Update;
        }

        internal void Post(Action action)
        {
            received.Enqueue(action);
        }

        private void Update()
        {
            Action action;
            while (received.TryDequeue(out action))
            {
                action();
            }
        }
    }
}
