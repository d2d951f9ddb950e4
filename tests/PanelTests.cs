/*
 * Clicks through the Field scene's panels with Host input lines and checks what they show after an
 * UpdatePlayerUIs command and which event packets they send. The bag, shop and skill panels are
 * opened with their buttons, and the tests check that opening the bag or shop turns off the Input
 * Controller and closing it turns it back on. The chat and meteor tests check the exact packets.
 * Client.Sent drains earlier packets, so each assertion sees only what followed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The panels of the Field scene, clicked through the example's input lines, with the server
/// stand-in's relay receiving their events.
/// </summary>
public class PanelTests
{
    /// <summary>
    /// Builds a bag event for user "0", for example Bag("OnClickSlot", 0) for a click on the first
    /// slot.
    /// </summary>
    private static string Bag(string eventType, int slotIndex)
    {
        return Packets.Command("OnUpdateEventBagPanel", "userID", "0", "eventType", eventType, "slotIndex", slotIndex.ToString());
    }

    [Fact]
    public void BagOpensShowsItemsReportsSlotsUseSellAndCloses()
    {
        using (var client = new Client("Field"))
        {
            client.Sent();
            Host.Run("click Canvas/Bag Button");
            client.Step();
            Assert.False(client.Find<InputController>("Input Controller").enabled);
            // Contains, not Equal, because other packets may be sent in the same step.
            Assert.Contains(Packets.Command("OnUpdateEventBagPanel", "userID", "0", "eventType", "OnOpen"), client.Sent());

            // Fills the bag from the command: slot 0 shows the Potion count of 2, slot 1 has no
            // item so its image is off, and gold shows 120.
            client.Command(Packets.UpdatePlayerUIs);
            Assert.Equal("2", client.Find<Text>("Canvas/Bag Panel/Slots/Slot (0)/Count").text);
            Assert.False(client.Find<Image>("Canvas/Bag Panel/Slots/Slot (1)/Image").enabled);
            Assert.Equal("120", client.Find<Text>("Canvas/Bag Panel/Gold/Text").text);

            var menu = Host.Find("Canvas/Bag Panel/Slot Menu");
            // A click on a filled slot opens the slot menu and reports OnClickSlot; Use and Sell
            // report their own event and close the menu.
            Host.Run("click Canvas/Bag Panel/Slots/Slot (0)");
            Assert.True(menu.activeSelf);
            Host.Run("click Canvas/Bag Panel/Slot Menu/Content/Use Button");
            Assert.False(menu.activeSelf);
            Host.Run("click Canvas/Bag Panel/Slots/Slot (0)");
            Host.Run("click Canvas/Bag Panel/Slot Menu/Content/Sell Button");
            Host.Run("click Canvas/Bag Panel/Slots/Slot (0)");
            // A click on the window background closes the menu without sending a packet.
            Host.Run("click Canvas/Bag Panel/Window");
            Assert.False(menu.activeSelf);
            Host.Run("click Canvas/Bag Panel/Slots/Slot (0)");
            // Slot 1 is empty, so clicking it sends nothing and the menu stays closed.
            Host.Run("click Canvas/Bag Panel/Slots/Slot (1)");
            Assert.False(menu.activeSelf);
            Host.Run("click Canvas/Bag Panel/Close Button");

            Assert.Equal(new[] { Bag("OnClickSlot", 0), Bag("OnClickUseButton", 0), Bag("OnClickSlot", 0), Bag("OnClickSellButton", 0), Bag("OnClickSlot", 0), Bag("OnClickSlot", 0), Packets.Command("OnUpdateEventBagPanel", "userID", "0", "eventType", "OnClose") }, client.Sent());
            Assert.True(client.Find<InputController>("Input Controller").enabled);
        }
    }

    [Fact]
    public void QuickslotsReportOpenShowItemsAndReportClicks()
    {
        using (var client = new Client("Field"))
        {
            client.Command(Packets.UpdatePlayerUIs);
            // Slot 3 holds no item, yet the click is still reported with slotIndex 3.
            Host.Run("click Canvas/Quickslot Panel/Slot (3)");

            // A slot's sprite is named after the item it holds.
            Assert.Equal("Potion", client.Find<Image>("Canvas/Quickslot Panel/Slot (0)/Image").sprite.name);
            Assert.Equal("2", client.Find<Text>("Canvas/Quickslot Panel/Slot (0)/Count").text);
            // An empty quickslot hides its count.
            Assert.False(Host.Find("Canvas/Quickslot Panel/Slot (1)/Count").activeSelf);
            var sent = client.Sent();
            // OnOpen is sent without any button click.
            Assert.Contains(Packets.Command("OnUpdateEventQuickslotPanel", "userID", "0", "eventType", "OnOpen"), sent);
            Assert.Equal(Packets.Command("OnUpdateEventQuickslotPanel", "userID", "0", "eventType", "OnClickSlot", "slotIndex", "3"), sent.Last());
        }
    }

    [Fact]
    public void ShopClonesThirtySlotsShowsItemsWithCostAndReportsClicks()
    {
        using (var client = new Client("Field"))
        {
            client.Sent();
            Host.Run("click Canvas/Shop Button");
            client.Command(Packets.UpdatePlayerUIs);
            Host.Run("click Canvas/Shop Panel/Slots/Slot (0)");

            var slots = Host.Find("Canvas/Shop Panel/Slots").transform;
            // The container holds 31 children: child 0 stays inactive, and the 30 others are the
            // clones named in the test.
            Assert.Equal(31, slots.childCount);
            Assert.False(slots.GetChild(0).gameObject.activeSelf);
            Assert.Equal("Sword", client.Find<Image>("Canvas/Shop Panel/Slots/Slot (0)/Image").sprite.name);
            Assert.Equal("50", client.Find<Text>("Canvas/Shop Panel/Slots/Slot (0)/Cost/Text").text);
            // The list holds one item, so the second slot stays hidden.
            Assert.False(Host.Find("Canvas/Shop Panel/Slots/Slot (1)").activeSelf);
            Assert.False(client.Find<InputController>("Input Controller").enabled);
            var sent = client.Sent();
            Assert.Contains(Packets.Command("OnUpdateEventShopPanel", "userID", "0", "eventType", "OnOpen"), sent);
            Assert.Equal(Packets.Command("OnUpdateEventShopPanel", "userID", "0", "eventType", "OnClickSlot", "slotIndex", "0"), sent.Last());

            Host.Run("click Canvas/Shop Panel/Close Button");
            Assert.True(client.Find<InputController>("Input Controller").enabled);
        }
    }

    [Fact]
    public void SkillPanelReportsClicksOnShownSkillsOnly()
    {
        using (var client = new Client("Field"))
        {
            Host.Run("click Canvas/Skill Button");
            client.Command(Packets.UpdatePlayerUIs);
            // Drains the skill panel's open event, so only the later clicks are checked.
            client.Sent();
            // Slot 1 shows no skill and sends nothing; only the click on slot 0, which shows
            // Fireball, is reported.
            Host.Run("click Canvas/Skill Panel/Slots/Slot (1)");
            Host.Run("click Canvas/Skill Panel/Slots/Slot (0)");
            Host.Run("click Canvas/Skill Panel/Close Button");

            Assert.Equal("Fireball", client.Find<Image>("Canvas/Skill Panel/Slots/Slot (0)/Image").sprite.name);
            Assert.Equal(new[] { Packets.Command("OnUpdateEventSkillPanel", "userID", "0", "eventType", "OnClickSlot", "slotIndex", "0"), Packets.Command("OnUpdateEventSkillPanel", "userID", "0", "eventType", "OnClose") }, client.Sent());
        }
    }

    [Fact]
    public void ChatHighlightsOneTabSendsWrappedTextAndShowsTheLogOnce()
    {
        using (var client = new Client("Field"))
        {
            // The All tab starts highlighted, and choosing another tab moves the highlight so only
            // one tab is highlighted.
            Assert.Equal("Tab Highlight", client.Find<Image>("Canvas/Chatting Panel/Menu Bar/All Tab").sprite.name);
            Host.Run("click Canvas/Chatting Panel/Menu Bar/Party Tab");
            Assert.Equal("Tab", client.Find<Image>("Canvas/Chatting Panel/Menu Bar/All Tab").sprite.name);
            Assert.Equal("Tab Highlight", client.Find<Image>("Canvas/Chatting Panel/Menu Bar/Party Tab").sprite.name);

            client.Sent();
            Host.Run("type Canvas/Chatting Panel/Input Field see you, [bob]");
            Host.Run("click Canvas/Chatting Panel/Send Button");
            // The packet takes kind from the selected tab and wraps the typed text in the ignore
            // markers, so its comma and brackets survive.
            Assert.Equal(new[] { Packets.Command("OnUpdateEventChattingPanel", "eventType", "OnClickSendButton", "userID", "0", "kind", "Party", "message", "&^ignore^&see you, [bob]&^endignore^&") }, client.Sent());
            // Sending clears the input field.
            Assert.Equal(string.Empty, client.Find<InputField>("Canvas/Chatting Panel/Input Field").text);

            client.Command(Packets.UpdatePlayerUIs);
            // The same log is applied twice but shown once, as "sender : message" lines joined by
            // a newline with the markers stripped.
            client.Command(Packets.UpdatePlayerUIs);
            Assert.Equal("amy : hi, all\nbob : on my way", client.Find<Text>("Canvas/Chatting Panel/Log/Text").text);
        }
    }

    [Fact]
    public void MeteorButtonReportsTheClick()
    {
        using (var client = new Client("Field"))
        {
            client.Sent();
            Host.Run("click Canvas/Meteor Button");
            // The packet carries only the user id.
            Assert.Equal(new[] { Packets.Command("OnClickMeteorButton", "userID", "0") }, client.Sent());
        }
    }
}
