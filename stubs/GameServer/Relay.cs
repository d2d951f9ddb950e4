// Stand-in for the game server: it relays packets and has no game logic.
using System;
using System.Net;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace GameServer
{
    /// <summary>
    /// Listens on a loopback port at the client's path, hands on each packet a client sends, and
    /// sends a line to every connected client.
    /// </summary>
    public class Relay
    {
        public const string Path = "/simpleRPG/websocket/echo.do";

        private readonly WebSocketServer server;

        /// <summary>
        /// Called with each packet a client sends, on the server's thread.
        /// </summary>
        public event Action<string> Received;

        public Relay(int port)
        {
            server = new WebSocketServer(IPAddress.Loopback, port);
            server.AddWebSocketService(Path, () => new Session(this));
            Url = "ws://127.0.0.1:" + port + Path;
        }

        /// <summary>
        /// The address a client connects to, for GAME_SERVER_URL.
        /// </summary>
        public string Url { get; }

        public void Start()
        {
            server.Start();
        }

        public void Stop()
        {
            server.Stop();
        }

        /// <summary>
        /// Sends a packet to every connected client.
        /// </summary>
        public void Send(string packet)
        {
            server.WebSocketServices[Path].Sessions.Broadcast(packet);
        }

        /// <summary>
        /// One client's connection.
        /// </summary>
        private class Session : WebSocketBehavior
        {
            private readonly Relay relay;

            public Session(Relay relay)
            {
                this.relay = relay;
            }

            protected override void OnMessage(MessageEventArgs e)
            {
                relay.Received?.Invoke(e.Data);
            }
        }
    }
}
