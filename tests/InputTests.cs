/*
 * Drives movement input on the Field scene through Host commands and checks which axis and
 * ground-click packets reach the server, and when. Packets are sent only once a Player object
 * exists and only while no panel has taken input. Client.Sent is used to drain earlier packets, so
 * each assertion sees only what was sent after the last call.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Movement input on the Field scene: keys, the on-screen pad as the joystick, taps and touches.
/// </summary>
public class InputTests
{
    /// <summary>
    /// Builds the axis packet for player id "0", for example Axis("OnAxisKeyDown", "1", "0") for a
    /// held right key.
    /// </summary>
    private static string Axis(string id, string x, string y)
    {
        return Packets.Command(id, "id", "0", "axisX", x, "axisY", y);
    }

    [Fact]
    public void HeldKeySendsDownThenStayEachStepThenUpOnceThePlayerExists()
    {
        using (var client = new Client("Field"))
        {
            client.Sent();
            // No Player has been created yet, so two steps with the key held send nothing.
            Host.Run("axis Horizontal 1");
            client.Step(2);
            Assert.Empty(client.Sent());

            client.Command(Packets.Player);
            // Of these two steps, the first sends Down and the second one Stay; after release the
            // next step sends a single Up with only the id.
            client.Step(2);
            Host.Run("axis Horizontal 0");
            client.Step();

            Assert.Equal(new[] { Axis("OnAxisKeyDown", "1", "0"), Axis("OnAxisKeyStay", "1", "0"), Packets.Command("OnAxisKeyUp", "id", "0") }, client.Sent());
        }
    }

    [Fact]
    public void PadDrivesTheJoystickAndAnyReleaseClearsIt()
    {
        using (var client = new Client("Field", isUseJoystick: true))
        {
            client.Command(Packets.Player);
            client.Sent();
            // The keyboard axis is also held, yet the joystick's up value (0, 1) is what gets
            // sent.
            Host.Run("axis Horizontal 1");
            Host.Run("down Canvas/Simple Pad/Up Button");
            Assert.Equal(Vector2.up, SimplePad.Axis);
            client.Step();
            // Releasing a different button than the one pressed still sets the pad axis to zero,
            // and the next step sends Up.
            Host.Run("up Canvas/Simple Pad/Left Button");
            Assert.Equal(Vector2.zero, SimplePad.Axis);
            client.Step();

            Assert.Equal(new[] { Axis("OnAxisKeyDown", "0", "1"), Packets.Command("OnAxisKeyUp", "id", "0") }, client.Sent());
        }
    }

    [Fact]
    public void TapOrTouchOnGroundWalksThePlayerThereAndClearsTheTarget()
    {
        using (var client = new Client("Field", isTabMovement: true))
        {
            client.Command(Packets.Player);
            client.Command(Packets.Monster);
            // Follow gives the player a target, the monster, so the test can check that walking
            // clears it.
            client.Command(Packets.Follow);
            client.Sent();

            // The test expects a tap at (15, 0) to send nothing.
            Host.Run("tap 15 0");
            client.Step();
            Assert.Empty(client.Sent());

            Host.Run("tap 2 -3");
            // A long frame that holds two fixed steps still sends the tap once.
            Engine.Step(0.05f);
            // Sixty steps give the player time to walk to the tapped point before its position is
            // checked.
            client.Step(60);
            Assert.Equal(new[] { Packets.Command("OnClickGround", "userID", "0", "posX", "2", "posY", "-3") }, client.Sent());
            Assert.Equal(new Vector3(2, -3, 0), Host.Find("Player").transform.position);
            // The HUD's second child holds the target mark, which is turned off once the tap
            // replaces the follow target.
            Assert.False(Host.Find("Canvas/HUDs").transform.GetChild(1).Find("Target Mark").GetComponent<UnityEngine.UI.Image>().enabled);

            Host.Run("touch 1 1");
            client.Step();
            Assert.Equal(new[] { Packets.Command("OnClickGround", "userID", "0", "posX", "1", "posY", "1") }, client.Sent());
        }
    }

    [Fact]
    public void NothingIsSentWhileAPanelBlocksInput()
    {
        using (var client = new Client("Field"))
        {
            client.Command(Packets.Player);
            // Opening the shop takes input, so the held axis below sends nothing.
            Host.Run("click Canvas/Shop Button");
            client.Step();
            client.Sent();
            Host.Run("axis Vertical -1");
            client.Step(3);

            Assert.Empty(client.Sent());
        }
    }
}
