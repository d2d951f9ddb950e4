/*
 * Checks the client's link to the server: the packets sent at start and on each scene load, a
 * server command that must pass through the socket queue before it changes the scene, the host's
 * quit command, and where packet and error logs are written. Each test opens a Client on a
 * starting scene inside using, so it is disposed even when an assertion fails.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Connecting, announcing, scenes, quitting and the client's logs.
/// </summary>
public class ConnectTests
{
    [Fact]
    public void ControllerAnnouncesItselfAndEachScene()
    {
        using (var client = new Client("Lobby"))
        {
            // Start sends two packets in this order: OnStart with one empty data map, then
            // OnStartScene naming the first scene.
            Assert.Equal(new[] { "{\"id\":\"OnStart\",\"datas\":[{}]}", "{\"id\":\"OnStartScene\",\"datas\":[{\"sceneName\":\"Lobby\"}]}" }, client.Sent());

            GameController.Instance.LoadScene("Field");
            client.Step();

            // After the first scene, OnStartScene also carries userID "0" ahead of sceneName;
            // First checks only the earliest packet of the step.
            Assert.Equal("{\"id\":\"OnStartScene\",\"datas\":[{\"userID\":\"0\",\"sceneName\":\"Field\"}]}", client.Sent().First());
            // Loading Field removes the Lobby's manager object.
            Assert.Null(Host.Find("Lobby Manager"));
        }
    }

    [Fact]
    public void CommandFromServerGoesThroughTheSocketQueue()
    {
        using (var client = new Client("Field"))
        {
            // Drains the start packets.
            client.Sent();
            client.Server.Send("{\"id\":\"CreateObject\",\"datas\":[{\"id\":\"0\",\"type\":\"None\",\"tag\":\"\",\"name\":\"Stone\",\"x\":\"2\",\"y\":\"3\",\"width\":\"1\",\"height\":\"1\"}]}");

            // Polls at most 500 steps with a 10 ms sleep each, about five seconds, and stops as
            // soon as Stone appears, because the command is picked up from the socket queue on a
            // later step, not during Send.
            for (int i = 0; i < 500 && Host.Find("Stone") == null; i++)
            {
                System.Threading.Thread.Sleep(10);
                client.Step();
            }

            // x and y become the position with z at 0; width and height do not move it.
            Assert.Equal(new Vector3(2, 3, 0), Host.Find("Stone").transform.position);
        }
    }

    [Fact]
    public void QuitEndsTheHostLoop()
    {
        using (var client = new Client("Lobby"))
        {
            Assert.Equal("bye", Host.Run("quit"));
            Assert.True(Application.QuitRequested);
        }
    }

    [Fact]
    public void SocketLogsPacketsOnlyWhileAskedAndErrorsGoToTheErrorStream()
    {
        using (var client = new Client("Lobby"))
        {
            var output = new StringWriter();
            var errors = new StringWriter();
            // Keeps the real writers so the finally block restores them even if a call throws,
            // leaving later tests with the normal console.
            var console = System.Console.Out;
            var errorConsole = System.Console.Error;
            System.Console.SetOut(output);
            System.Console.SetError(errors);
            try
            {
                GameController.Instance.SendPacket(new PacketMap("Logged"));
                // Switched off between the two sends, so only the first packet is logged.
                GameController.Instance.GetComponentInChildren<SocketHandler>().IsWriteDebugLog = false;
                GameController.Instance.SendPacket(new PacketMap("Quiet"));
                GameController.Instance.ErrorLog("no such item");
            }
            finally
            {
                System.Console.SetOut(console);
                System.Console.SetError(errorConsole);
            }

            Assert.Contains("Send : {\"id\":\"Logged\"", output.ToString());
            Assert.DoesNotContain("Quiet", output.ToString());
            // Trim ignores surrounding whitespace such as a line ending.
            Assert.Equal("no such item", errors.ToString().Trim());
        }
    }
}
