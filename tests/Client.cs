using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The client on one of the example's scenes, connected to the server stand-in's relay on a free
/// loopback port, run one frame at a time.
/// </summary>
public sealed class Client : IDisposable
{
    private readonly BlockingCollection<string> received = new BlockingCollection<string>();

    public Client(string scene, bool isUseJoystick = false, bool isTabMovement = false)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();

        Server = new Relay(port);
        Server.Received += received.Add;
        Server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);

        Engine.Reset();
        Scenes.Register(isUseJoystick, isTabMovement);
        SceneManager.LoadScene(scene);
        Step();
    }

    public Relay Server { get; }

    public void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(Host.FrameTime);
        }
    }

    /// <summary>
    /// Hands a server command to the Game Controller, then runs a frame.
    /// </summary>
    public void Command(string packet)
    {
        GameController.Instance.OnMessage(packet);
        Step();
    }

    /// <summary>
    /// The packets the client sent since the last call, in order; a marker packet ends them.
    /// </summary>
    public List<string> Sent()
    {
        GameController.Instance.SendPacket(new PacketMap("Marker"));
        var packets = new List<string>();
        string packet;
        while (received.TryTake(out packet, 5000) && !packet.Contains("\"Marker\""))
        {
            packets.Add(packet);
        }
        return packets;
    }

    public T Find<T>(string path)
    {
        return Host.Find(path).GetComponent<T>();
    }

    public void Dispose()
    {
        Engine.Reset();
        Server.Stop();
    }
}
