// Stand-in for the game server: it relays packets and has no game logic.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>
    /// Listens on a loopback port at the client's path, hands on each packet a client sends, and
    /// sends a line to every connected client. It stands on .NET's own websocket server: the
    /// WebSocketSharp server drops a session whose first packet comes before it has finished
    /// opening it, as the client's OnStart does.
    /// </summary>
    public class Relay
    {
        public const string Path = "/simpleRPG/websocket/echo.do";

        private readonly HttpListener listener = new HttpListener();
        private readonly List<WebSocket> clients = new List<WebSocket>();

        /// <summary>
        /// Called with each packet a client sends, on the server's thread.
        /// </summary>
        public event Action<string> Received;

        public Relay(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            Url = "ws://127.0.0.1:" + port + Path;
        }

        /// <summary>
        /// The address a client connects to, for GAME_SERVER_URL.
        /// </summary>
        public string Url { get; }

        public void Start()
        {
            listener.Start();
            Task.Run(Accept);
        }

        /// <summary>
        /// Stops listening and drops every client.
        /// </summary>
        public void Stop()
        {
            listener.Close();
            lock (clients)
            {
                clients.ForEach(client => client.Abort());
            }
        }

        /// <summary>
        /// Sends a packet to every connected client.
        /// </summary>
        public void Send(string packet)
        {
            var bytes = Encoding.UTF8.GetBytes(packet);
            lock (clients)
            {
                foreach (var client in clients)
                {
                    client.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None).Wait();
                }
            }
        }

        private async Task Accept()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                if (!context.Request.IsWebSocketRequest || context.Request.Url.AbsolutePath != Path)
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    continue;
                }
                var client = (await context.AcceptWebSocketAsync(null)).WebSocket;
                lock (clients)
                {
                    clients.Add(client);
                }
                _ = Task.Run(() => Receive(client));
            }
        }

        private async Task Receive(WebSocket client)
        {
            var buffer = new byte[4096];
            var packet = new MemoryStream();
            try
            {
                while (true)
                {
                    var result = await client.ReceiveAsync(buffer, CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }
                    packet.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        Received?.Invoke(Encoding.UTF8.GetString(packet.ToArray()));
                        packet.SetLength(0);
                    }
                }
            }
            catch (WebSocketException)
            {
                // the client went away
            }
            lock (clients)
            {
                clients.Remove(client);
            }
        }
    }
}
