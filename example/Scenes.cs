/*
 * Builds the game's content in code: Register fills Resources with sprites, actor prefabs and a
 * HUD object, then hands SceneManager one builder delegate per scene, and the Field delegate keeps
 * the HUD and the two input flags it was given. Every scene object is made through Add, which
 * parents it, places it locally and gives it one component, so the names chosen here form the
 * slash-separated paths that Host.Find and Host's click, type and show commands use. BuildField
 * wires the canvas's FieldManager fields and each panel's open and close buttons, and deactivates
 * the panels only after they are fully built.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds what a Unity project would hold as assets: the Lobby and Field scenes, the prefabs and
/// the blank placeholder sprites, with the object names that the scripts look up.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Registers the sprites, the prefabs and both scenes; the flags set the Field scene's
    /// InputController.
    /// </summary>
    public static void Register(bool isUseJoystick, bool isTabMovement)
    {
        foreach (var spriteName in new[] { "Potion", "Sword", "Fireball" })
        {
            Resources.Add("Sprites", new Sprite { name = spriteName });
        }

        // A single Grave object is shared: both actor prefabs point their Grave field at it, and
        // it is registered as a prefab too.
        var grave = new GameObject("Grave");
        Resources.Add("Prefabs", grave);
        foreach (var actorName in new[] { "Player", "Monster" })
        {
            var actor = new GameObject(actorName).AddComponent<GameActor>();
            actor.Grave = grave;
            Resources.Add("Prefabs", actor.gameObject);
        }
        Resources.Add("Prefabs", new GameObject("Stone").AddComponent<ServerObject>().gameObject);

        // The HUD is registered under UI and is also the same object passed on to BuildField as
        // FieldManager's HUDPrefab.
        var hud = new GameObject("HUD");
        hud.AddComponent<CharacterHUD>();
        Add<Text>("Title", hud.transform, 0, 0.4f);
        AddBar("HP Bar", hud.transform, 0, 0.2f);
        Add<Image>("Target Mark", hud.transform, 0, -0.5f);
        Add<Image>("Stun Effect", hud.transform, 0, 0.6f);
        Resources.Add("UI", hud);

        SceneManager.AddScene("Lobby", () => new GameObject("Lobby Manager").AddComponent<LobbyManager>());
        // The lambda captures the hud and both flags now, so the Field scene is built with the
        // values from Register's call.
        SceneManager.AddScene("Field", () => BuildField(hud, isUseJoystick, isTabMovement));
    }

    private static void BuildField(GameObject hudPrefab, bool isUseJoystick, bool isTabMovement)
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // Vector3(x, y, z) keeps the camera at z -10, off the z 0 plane that the other objects sit
        // on.
        camera.transform.position = new Vector3(0, 0, -10);

        var ground = new GameObject("Ground");
        ground.tag = "Ground";
        // A 20 by 20 collider centred on the origin.
        ground.AddComponent<BoxCollider2D>().size = new Vector2(20, 20);

        var input = new GameObject("Input Controller").AddComponent<InputController>();
        input.IsUseJoystick = isUseJoystick;
        input.IsTabMovement = isTabMovement;

        var canvas = new GameObject("Canvas").transform;
        var field = canvas.gameObject.AddComponent<FieldManager>();
        field.PlayerHPBar = AddBar("HP Bar", canvas, -8, 9);
        field.PlayerEXPBar = AddBar("EXP Bar", canvas, -8, 8);
        field.PlayerLevelText = Add<Text>("Level", canvas, -10, 9);
        field.PlayerGoldText = Add<Text>("Gold", canvas, -10, 8);
        field.MeteorButton = Add<Button>("Meteor Button", canvas, 9, -6);
        field.HUDPrefab = hudPrefab;

        var bag = BuildBag(canvas);
        // Host's click invokes onClick, so "click Canvas/Bag Button" runs bag.Open; the shop and
        // skill buttons work the same way.
        Add<Button>("Bag Button", canvas, 9, 9).onClick.AddListener(bag.Open);
        var shop = BuildShop(canvas);
        Add<Button>("Shop Button", canvas, 9, 8).onClick.AddListener(shop.Open);
        var skill = BuildSkills(canvas);
        Add<Button>("Skill Button", canvas, 9, 7).onClick.AddListener(skill.Open);

        var quickslots = Add<QuickslotPanel>("Quickslot Panel", canvas, 0, -9);
        for (int i = 0; i < GameController.QuickslotLimit; i++)
        {
            // Slots sit one unit apart starting at x -4, so slot 4 is at x 0.
            AddSlot(quickslots.transform, i, i - 4, 0, "Count");
        }

        BuildChat(canvas);

        var pad = Add<SimplePad>("Simple Pad", canvas, -8, -7);
        Add<EventTrigger>("Up Button", pad.transform, 0, 1);
        Add<EventTrigger>("Down Button", pad.transform, 0, -1);
        Add<EventTrigger>("Left Button", pad.transform, -1, 0);
        Add<EventTrigger>("Right Button", pad.transform, 1, 0);

        // Until a panel's Open reactivates it, Host.Shown answers "not shown" for its buttons and
        // Host.Show leaves it out, because both check activeInHierarchy.
        bag.gameObject.SetActive(false);
        shop.gameObject.SetActive(false);
        skill.gameObject.SetActive(false);
    }

    private static BagPanel BuildBag(Transform canvas)
    {
        var bag = Add<BagPanel>("Bag Panel", canvas, 4, 0);
        Add<Button>("Window", bag.transform, 0, 0);
        var slots = Add<Transform>("Slots", bag.transform, 0, 0);
        for (int i = 0; i < GameController.BagLimit; i++)
        {
            // A grid five wide: x is i % 5 - 2, from -2 to 2, and each group of five goes one row
            // down from y 1; for example, slot 7 lands at (0, 0).
            AddSlot(slots, i, i % 5 - 2, 1 - i / 5, "Count");
        }
        // Use and Sell sit two levels down, at Bag Panel/Slot Menu/Content.
        var content = Add<Transform>("Content", Add<Transform>("Slot Menu", bag.transform, 0, 0), 0, 0);
        Add<Button>("Use Button", content, 0, 0);
        Add<Button>("Sell Button", content, 0, -0.5f);
        Add<Text>("Text", Add<Transform>("Gold", bag.transform, 0, -2), 0, 0);
        Add<Button>("Close Button", bag.transform, 3, 3).onClick.AddListener(bag.Close);
        return bag;
    }

    private static ShopPanel BuildShop(Transform canvas)
    {
        var shop = Add<ShopPanel>("Shop Panel", canvas, -4, 0);
        shop.SlotParent = Add<Transform>("Slots", shop.transform, 0, 0);
        // A single slot without a count text, renamed from "Slot (0)" to "Slot", with a Cost/Text
        // child.
        var template = AddSlot(shop.SlotParent, 0, 0, 0, null);
        template.name = "Slot";
        Add<Text>("Text", Add<Transform>("Cost", template, 0, -0.4f), 0, 0);
        Add<Button>("Close Button", shop.transform, 3, 3).onClick.AddListener(shop.Close);
        return shop;
    }

    private static SkillPanel BuildSkills(Transform canvas)
    {
        var skill = Add<SkillPanel>("Skill Panel", canvas, 0, 4);
        var slots = Add<Transform>("Slots", skill.transform, 0, 0);
        // Four skill slots at x -2, -1, 0 and 1.
        for (int i = 0; i < 4; i++)
        {
            AddSlot(slots, i, i - 2, 0, null);
        }
        Add<Button>("Close Button", skill.transform, 3, 1).onClick.AddListener(skill.Close);
        return skill;
    }

    private static void BuildChat(Transform canvas)
    {
        var chat = Add<ChattingPanel>("Chatting Panel", canvas, -6, -3);
        var menuBar = Add<HighlightMenuBar>("Menu Bar", chat.transform, 0, 2);
        // Both tabs share these two sprites, which are not registered in Resources.
        var normal = new Sprite { name = "Tab" };
        var highlight = new Sprite { name = "Tab Highlight" };
        var tabs = new[] { "All", "Party" };
        menuBar.MenuButtons = new HighlightMenuBar.MenuButton[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            // The tabs are two units apart, at x 0 and 2, and named "All Tab" and "Party Tab".
            var tab = Add<Button>(tabs[i] + " Tab", menuBar.transform, i * 2, 0);
            // Add only gave the tab its Button, so the Image is added separately here.
            tab.gameObject.AddComponent<Image>();
            menuBar.MenuButtons[i] = new HighlightMenuBar.MenuButton { Button = tab, Name = tabs[i], NormalSprite = normal, HighlightSprite = highlight };
        }
        chat.MenuBar = menuBar;
        chat.ScrollRect = Add<ScrollRect>("Log", chat.transform, 0, 0);
        chat.ChattingLog = Add<Text>("Text", chat.ScrollRect.transform, 0, 0);
        chat.InputField = Add<InputField>("Input Field", chat.transform, 0, -2);
        chat.SendButton = Add<Button>("Send Button", chat.transform, 3, -2);
    }

    /// <summary>
    /// A slot button with an Image child and, when named, a Text child for its count.
    /// </summary>
    private static Transform AddSlot(Transform parent, int index, float x, float y, string textName)
    {
        // The "Slot (n)" name is the path segment that commands use, as in Canvas/Bag
        // Panel/Slots/Slot (0).
        var slot = Add<Button>("Slot (" + index + ")", parent, x, y).transform;
        Add<Image>("Image", slot, 0, 0);
        // A null textName gives a slot with no count text, as the shop and skill slots have.
        if (textName != null)
        {
            Add<Text>(textName, slot, 0.3f, -0.3f);
        }
        return slot;
    }

    private static ProgressBar AddBar(string name, Transform parent, float x, float y)
    {
        var bar = Add<ProgressBar>(name, parent, x, y);
        // Every bar has a Text child and a Gage image child.
        Add<Text>("Text", bar.transform, 0, 0);
        Add<Image>("Gage", bar.transform, 0, 0);
        return bar;
    }

    /// <summary>
    /// A new child object at a local position with a component of the given type.
    /// </summary>
    private static T Add<T>(string name, Transform parent, float x, float y) where T : Component, new()
    {
        var gameObject = new GameObject(name);
        // With false, the parent's position is ignored, so the next line sets a position relative
        // to the parent.
        gameObject.transform.SetParent(parent, false);
        gameObject.transform.localPosition = new Vector3(x, y);
        // An object already has a Transform, so Add<Transform> returns that one and yields an
        // empty grouping object, such as Slots or Gold, instead of adding a second.
        return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
    }
}
