/*
 * Drives the Field scene with server packets through Client.Command, which hands each packet to
 * GameController.OnMessage and then runs one frame, and reads back the scene objects, HUD texts
 * and images, the content a probe panel was handed, and the shapes Gizmos recorded. Each test
 * builds its own Client in a using block, and disposing it resets the engine and stops the relay,
 * so no test sees another's objects. HUDs under Canvas/HUDs are reached by child index.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The server's commands through GameController.OnMessage on the Field scene, and what the HUD
/// and the gizmos show of them.
/// </summary>
public class CommandTests
{
    /// <summary>
    /// A panel that keeps what the Game Controller hands the panels.
    /// </summary>
    private class Probe : IUpdateUI
    {
        /// <summary>
        /// Only the most recent content is kept, so the assertions see the state after the last
        /// command.
        /// </summary>
        public GameController.UIContentData Content;

        public void UpdateUI(GameController.UIContentData content)
        {
            Content = content;
        }
    }

    /// <summary>
    /// The tests expect HUD 0 to belong to the first actor created (Player) and HUD 1 to the second
    /// (Monster).
    /// </summary>
    private static Transform Hud(int index)
    {
        return Host.Find("Canvas/HUDs").transform.GetChild(index);
    }

    [Fact]
    public void CreatedPlayerFillsTheHpBarAndPlainObjectIsPlacedAndSized()
    {
        using (var client = new Client("Field"))
        {
            client.Command(Packets.Player);
            client.Command(Packets.Stone(1, 2, 3));

            Assert.Equal("100/100", client.Find<Text>("Canvas/HP Bar/Text").text);
            Assert.Equal("Player", Hud(0).Find("Title").GetComponent<Text>().text);
            var stone = client.Find<ServerObject>("Stone");
            // The test expects Packets.Stone(1, 2, 3) to give a plain object of type None at
            // position (2, 3, 0) with scale (2, 0.5, 1).
            Assert.Equal(ServerObjectType.None, stone.Type);
            Assert.Equal(new Vector3(2, 3, 0), stone.transform.position);
            Assert.Equal(new Vector3(2, 0.5f, 1), stone.transform.localScale);
        }
    }

    [Fact]
    public void ObjectWalksToTheMovePointThenStandsWhereStopPutsIt()
    {
        using (var client = new Client("Field"))
        {
            client.Command(Packets.Stone(0, 0, 0));
            var stone = client.Find<ServerObject>("Stone");

            client.Command(Packets.Command("MoveObject", "id", "0", "x", "3", "y", "0"));
            // Command has already run one frame, so the stone has left x 0 but hasn't reached 3;
            // the range 0.05 to 0.5 allows for that partial step.
            Assert.InRange(stone.transform.position.x, 0.05f, 0.5f);
            Assert.Equal(ActionState.Move, stone.State);
            client.Step(40);
            // Forty more frames must place the stone exactly on the point, not near it, with its
            // state back to Idle.
            Assert.Equal(new Vector3(3, 0, 0), stone.transform.position);
            Assert.Equal(ActionState.Idle, stone.State);

            client.Command(Packets.Command("MoveObject", "id", "0", "x", "-3", "y", "0"));
            // The stop comes before the walk toward -3 has had a frame of its own, and five frames
            // later the stone must still be at the stop position (1, 1), so the stop has to end
            // the walk.
            client.Command(Packets.Command("StopObject", "id", "0", "x", "1", "y", "1"));
            client.Step(5);
            Assert.Equal(new Vector3(1, 1, 0), stone.transform.position);
            Assert.Equal(ActionState.Idle, stone.State);

            // No object has id 5, so this stop must leave the stone where it is.
            client.Command(Packets.Command("StopObject", "id", "5", "x", "0", "y", "0"));
            Assert.Equal(new Vector3(1, 1, 0), stone.transform.position);
        }
    }

    [Fact]
    public void FollowerClosesInAndAttackAndHealShowOnTheTargetsHud()
    {
        using (var client = new Client("Field"))
        {
            client.Command(Packets.Player);
            client.Command(Packets.Monster);
            client.Command(Packets.Follow);
            client.Step(60);

            var player = client.Find<GameActor>("Player");
            // After 60 frames of following, the player is expected to have stopped at x 2,
            // compared to three decimal places.
            Assert.Equal(2, player.transform.position.x, 3);
            // Only the target's HUD shows the target mark: off on the player's HUD (0), on for the
            // monster's HUD (1).
            Assert.False(Hud(0).Find("Target Mark").GetComponent<Image>().enabled);
            Assert.True(Hud(1).Find("Target Mark").GetComponent<Image>().enabled);

            client.Command(Packets.Command("Attack", "actorID", "0", "targetID", "1", "hp", "20", "hpMax", "30"));
            // An attack leaves the attacker Idle even though it was following.
            Assert.Equal(ActionState.Idle, player.State);
            Assert.Equal("20/30", Hud(1).Find("HP Bar/Text").GetComponent<Text>().text);

            client.Command(Packets.Command("Heal", "targetID", "1", "hp", "25", "hpMax", "30"));
            Assert.Equal(25, client.Find<GameActor>("Monster").HP);
        }
    }

    [Fact]
    public void StunHoldsForItsTimeAndASecondStunForItsOwn()
    {
        using (var client = new Client("Field"))
        {
            client.Command(Packets.Player);
            client.Command(Packets.Monster);
            var monster = client.Find<GameActor>("Monster");

            // The test expects a stun to take effect in the frame it arrives, both on the actor
            // and on the stun effect of its HUD.
            client.Command(Packets.Command("Stun", "targetID", "1", "time", "2"));
            Assert.True(monster.IsStun);
            Assert.True(Hud(1).Find("Stun Effect").GetComponent<Image>().enabled);

            client.Step(30);
            client.Command(Packets.Command("Stun", "targetID", "1", "time", "2"));
            // The second stun comes 30 frames after the first; 40 frames later the monster must
            // still be stunned, and after 30 more it must not be.
            client.Step(40);
            Assert.True(monster.IsStun);
            Assert.True(Hud(1).Find("Stun Effect").GetComponent<Image>().enabled);
            client.Step(30);
            Assert.False(monster.IsStun);
        }
    }

    [Fact]
    public void DestroyedActorLeavesItsGraveAndClearsTheTargetAndLaterIdsMoveDown()
    {
        using (var client = new Client("Field"))
        {
            var probe = new Probe();
            GameController.Instance.RegisterPanel(probe);
            client.Command(Packets.Player);
            client.Command(Packets.Monster);
            client.Command(Packets.Stone(2, 5, 5));
            client.Command(Packets.Follow);

            // Destroying id 1 removes the monster, leaves a Grave clone at (3, 0, 0), and clears
            // the player's target to -1 because the monster was being followed.
            client.Command(Packets.Command("DestroyObject", "objID", "1"));
            Assert.Null(Host.Find("Monster"));
            Assert.Equal(new Vector3(3, 0, 0), Host.Find("Grave(Clone)").transform.position);
            Assert.Equal(-1, probe.Content.PlayerData.TargetID);
            // The stone was created with id 2; once id 1 is gone, its id must drop to 1, which is
            // why the next DestroyObject with id 1 removes the stone.
            Assert.Equal(1, client.Find<ServerObject>("Stone").ID);

            client.Command(Packets.Command("DestroyObject", "objID", "1"));
            Assert.Null(Host.Find("Stone"));
            // Only the player is left in the panel content's list of server objects.
            Assert.Single(probe.Content.ServerObjects);
        }
    }

    [Fact]
    public void PlayerDataFillsTheHudAndThePanelsContent()
    {
        using (var client = new Client("Field"))
        {
            var probe = new Probe();
            GameController.Instance.RegisterPanel(probe);
            client.Command(Packets.UpdatePlayerUIs);

            Assert.Equal("5/20", client.Find<Text>("Canvas/EXP Bar/Text").text);
            Assert.Equal("3", client.Find<Text>("Canvas/Level").text);
            Assert.Equal("120", client.Find<Text>("Canvas/Gold").text);
            var content = probe.Content;
            Assert.Equal("Potion", content.PlayerData.Bag[0].Sprite.name);
            Assert.Equal(2, content.PlayerData.Bag[0].Count);
            // An empty bag slot shows as a null entry rather than being left out of the list.
            Assert.Null(content.PlayerData.Bag[1]);
            Assert.Equal("Potion", content.PlayerData.Quickslots[0].Sprite.name);
            Assert.Equal("Fireball", content.PlayerData.Skills.Single().Sprite.name);
            Assert.Equal(50, content.ItemList.Single().Cost);
            // Each chat log is flattened to kind, sender and message so that both the order and
            // the fields are checked in one comparison.
            Assert.Equal(new[] { "All amy hi, all", "Party bob on my way" }, content.ChattingLogs.Select(l => l.kind + " " + l.sender + " " + l.message));
        }
    }

    [Fact]
    public void ScreenRectCircleAndDebugLineAreDrawnAndUnknownCommandChangesNothing()
    {
        using (var client = new Client("Field"))
        {
            client.Command(Packets.Player);
            client.Command(Packets.Monster);
            client.Command(Packets.Command("SetScreenRect", "x", "0", "y", "0", "width", "10", "height", "6"));
            client.Command(Packets.Command("Debug_CreateCircle", "posX", "1", "posY", "2"));
            client.Command(Packets.Command("AddDebugLine", "fromID", "0", "toID", "1"));

            // The cube's centre (5, 3) is the rect's corner (0, 0) plus half its size (10, 6); its
            // size is drawn unchanged.
            Assert.Contains("WireCube (5.00, 3.00, 0.00) (10.00, 6.00, 0.00)", Gizmos.Drawn);
            Assert.Contains("Sphere (1.00, 2.00, 0.00) 0.10", Gizmos.Drawn);
            // The debug line goes from actor 0 at the origin to actor 1, which the test expects at
            // (3, 0, 0).
            Assert.Contains("Line (0.00, 0.00, 0.00) (3.00, 0.00, 0.00)", Gizmos.Drawn);

            // Host.Show is captured before the command and compared after it; the test treats
            // Teleport as a command the controller doesn't handle, so the screen must be
            // unchanged.
            var screen = Host.Show();
            client.Command(Packets.Command("Teleport", "id", "0", "x", "9", "y", "9"));
            Assert.Equal(screen, Host.Show());
        }
    }

    [Fact]
    public void DebugLinesAreDirectedWithoutDuplicatesAndRemoveDropsTheFirstMatch()
    {
        using (var client = new Client("Field"))
        {
            client.Step();
            var debug = GameController.Instance.GetComponentInChildren<DebugManager>();
            var camera = Host.Find("Main Camera").transform;
            var ground = Host.Find("Ground").transform;
            debug.AddLine(camera, ground);
            debug.AddLine(camera, ground);
            debug.AddLine(ground, camera);
            // Gizmos.Drawn holds only the shapes of the last frame, so a frame must run before the
            // lines added above are counted.
            client.Step();
            // Adding the same pair twice keeps a single line, but the reversed pair counts as a
            // separate line, which makes two in all.
            Assert.Equal(2, Gizmos.Drawn.Count(s => s.StartsWith("Line")));

            debug.RemoveLine(camera, ground);
            // The second removal finds no match and leaves the reversed line in place; that line
            // runs from the ground at the origin to the camera at z -10.
            debug.RemoveLine(camera, ground);
            client.Step();
            Assert.Equal(new[] { "Line (0.00, 0.00, 0.00) (0.00, 0.00, -10.00)" }, Gizmos.Drawn.Where(s => s.StartsWith("Line")));
        }
    }
}
