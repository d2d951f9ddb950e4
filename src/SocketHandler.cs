/*
 * Owns the client's WebSocket link to the game server. It connects in Awake, queues each incoming
 * message, and passes queued messages to the onMessage subscribers from Update on the main thread.
 * Send writes a string packet, and ConvertToEnum maps a received name onto an enum value. Logging
 * of sent and received packets is on by default.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;
using WebSocketSharp;

public class SocketHandler : MonoBehaviour
{
    private WebSocket webSocket;
    private ConcurrentQueue<string> buffer;

    public delegate void OnMessageDelegate(string packet);
    public OnMessageDelegate onMessage;

    private bool isInitialized = false;
    public bool IsWriteDebugLog = true;

    private void Awake()
    {
        Initialize();
    }

    private void Update()
    {
        string packet;
        // Only one packet is taken per frame, so a burst of messages is delivered over several
        // frames.
        if (buffer.TryDequeue(out packet))
        {
            OnMessage(packet);
        }
    }

    private void Initialize()
    {
        if(isInitialized == true)
        {
            return;
        }

        buffer = new ConcurrentQueue<string>();
        // Keeps Update running while the app is unfocused, so the queue keeps draining.
        Application.runInBackground = true;

        // GAME_SERVER_URL points the client at another server; the address below is the default.
        webSocket = new WebSocket(Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "ws://203.0.113.10:9090/simpleRPG/websocket/echo.do");
        // WebSocketSharp raises this on its own thread, so messages go through a concurrent queue
        // instead of reaching Unity objects directly.
        webSocket.OnMessage += delegate(object sender, MessageEventArgs e)
        {
            buffer.Enqueue(e.Data);
        };
        webSocket.Connect();

        isInitialized = true;
    }

    private void OnMessage(string packet)
    {
        if(IsWriteDebugLog == true)
        {
            Debug.Log("Receive message : " + packet);
        }

        if (onMessage != null)
        {
            onMessage(packet);
        }
    }

    public void Send(string packet)
    {
        if(webSocket == null)
        {
            Initialize();
        }
        webSocket.Send(packet);

        if (IsWriteDebugLog == true)
        {
            Debug.Log("Send : " + packet);
        }
    }

    public T ConvertToEnum<T>(string value)
    {
        // T must be an enum type, or Enum.GetValues throws ArgumentException.
        T[] values = (T[])Enum.GetValues(typeof(T));
        for(int i = 0; i < values.Length; i++)
        {
            if(values[i].ToString().Equals(value))
            {
                return values[i];
            }
        }
        // Reached when no name matches; the result is the enum's zero value, such as
        // CommandID.Null. Matching is exact and case-sensitive: "Attack" gives Attack, but
        // "attack" does not.
        return default(T);
    }
}
