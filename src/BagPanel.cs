/*
 * Drives an inventory panel. On first open it builds one Slot per child of "Slots" and one shared
 * SlotMenu, and it reports open, close, slot clicks and menu actions to the server as
 * OnUpdateEventBagPanel packets. Display changes arrive through UpdateUI, the IUpdateUI entry the
 * panel passes to GameController.RegisterPanel, which copies bag items into slots in order and
 * shows gold. Clicking a filled slot opens the shared menu at that slot, and Use or Sell sends the
 * remembered index and closes it. Open blocks other game input until Close releases it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagPanel : MonoBehaviour, IUpdateUI {
    /// <summary>
    /// Wraps one slot's Image, Count text and Button, looked up by child name; a missing "Image" or
    /// "Count" child makes Find return null and the constructor throw.
    /// </summary>
    public class Slot {
        public Slot(int index, Transform transform, SlotMenu slotMenu) {
            this.transform = transform;
            this.index = index;

            // Renames the object so the hierarchy shows, for index 3, "Slot (3)".
            transform.gameObject.name = "Slot (" + index + ")";
            image = transform.Find("Image").GetComponent<Image>();
            count = transform.Find("Count").GetComponent<Text>();
            button = transform.GetComponent<Button>();
            menu = slotMenu;
            button.onClick.AddListener(OnClick);
        }

        public void Set(ItemData item) {
            // Enable runs first so a slot hidden earlier shows again; a null item or one with
            // Count 0 or less then hides it straight away.
            Enable();

            if (item == null || item.Count <= 0) {
                Disable();
            } else {
                image.sprite = item.Sprite;
                count.text = item.Count.ToString();
            }
        }

        public void Disable() {
            image.enabled = false;
            count.enabled = false;
        }
        public void Enable() {
            image.enabled = true;
            count.enabled = true;
        }

        private void OnClick() {
            // image.enabled doubles as the "slot holds an item" flag, since Set and Disable are
            // the only code that toggles it.
            if (image.enabled) {
                // The shared menu remembers this index and moves to the slot's world position.
                menu.Open(index, transform.position);

                // The index goes to the server as a decimal string, e.g. "3".
                var map = new PacketMap(MessageID.OnUpdateEventBagPanel.ToString());
                map.Put("userID", GameController.TestUserID + "");
                map.Put("eventType", "OnClickSlot");
                map.Put("slotIndex", index + "");
                GameController.Instance.SendPacket(map);
            } else {
                menu.Close();
            }
        }

        private Transform transform;
        private Image image;
        private Text count;
        private Button button;
        private int index;
        private SlotMenu menu;
    }

    /// <summary>
    /// A single instance is shared by all slots, so selectedSlotIndex is the only link between a
    /// slot click and a later Use or Sell.
    /// </summary>
    public class SlotMenu {
        public SlotMenu(Transform transform) {
            gameObject = transform.gameObject;

            content = transform.Find("Content");

            useButton = content.Find("Use Button").GetComponent<Button>();
            sellButton = content.Find("Sell Button").GetComponent<Button>();

            useButton.onClick.AddListener(OnClickUseButton);
            sellButton.onClick.AddListener(OnClickSellButton);
        }

        public void Open(int selectedSlotIndex, Vector3 position) {
            this.selectedSlotIndex = selectedSlotIndex;
            content.position = position;
            gameObject.SetActive(true);
        }

        public void Close() {
            // -1 marks no selection while the menu is hidden.
            selectedSlotIndex = -1;
            gameObject.SetActive(false);
        }

        private void OnClickUseButton() {
            // Sends the index stored by Open and then closes, so one opening of the menu yields at
            // most one Use or Sell.
            var map = new PacketMap(MessageID.OnUpdateEventBagPanel.ToString());
            map.Put("userID", GameController.TestUserID + "");
            map.Put("eventType", "OnClickUseButton");
            map.Put("slotIndex", selectedSlotIndex + "");
            GameController.Instance.SendPacket(map);

            Close();
        }

        private void OnClickSellButton() {
            var map = new PacketMap(MessageID.OnUpdateEventBagPanel.ToString());
            map.Put("userID", GameController.TestUserID + "");
            map.Put("eventType", "OnClickSellButton");
            map.Put("slotIndex", selectedSlotIndex + "");
            GameController.Instance.SendPacket(map);

            Close();
        }

        private GameObject gameObject;
        private Transform content;
        private Button useButton;
        private Button sellButton;

        private int selectedSlotIndex;
    }

    private void Start() {
        Open();
    }

    /// <summary>
    /// Initialize runs once, so a repeated Open only resends OnOpen and blocks input again; it must
    /// come before slotMenu.Close because slotMenu is created there.
    /// </summary>
    public void Open() {
        Initialize();

        gameObject.SetActive(true);
        slotMenu.Close();

        var map = new PacketMap(MessageID.OnUpdateEventBagPanel.ToString());
        map.Put("userID", GameController.TestUserID + "");
        map.Put("eventType", "OnOpen");
        GameController.Instance.SendPacket(map);

        // Stays blocked until Close passes false.
        GameController.Instance.BlockInput(true);
    }
    public void Close() {
        var map = new PacketMap(MessageID.OnUpdateEventBagPanel.ToString());
        map.Put("userID", GameController.TestUserID + "");
        map.Put("eventType", "OnClose");
        GameController.Instance.SendPacket(map);

        GameController.Instance.BlockInput(false);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Guarded by isInitialized so listeners are added and the panel registered only once.
    /// </summary>
    private void Initialize() {
        if (isInitialized) {
            return;
        }

        GameController.Instance.RegisterPanel(this);
        slotMenu = new SlotMenu(transform.Find("Slot Menu"));

        // Load slots
        Transform slotParent = transform.Find("Slots");
        // The slot count follows the hierarchy: a "Slots" parent with 20 children gives indices 0
        // to 19.
        slots = new Slot[slotParent.childCount];

        for (int i = 0; i < slotParent.childCount; ++i) {
            slots[i] = new Slot(i, slotParent.GetChild(i), slotMenu);
        }

        // Close panel
        transform.Find("Window").GetComponent<Button>().onClick.AddListener(slotMenu.Close);

        // Text
        goldText = transform.Find("Gold").Find("Text").GetComponent<Text>();

        isInitialized = true;
    }

    /// <summary>
    /// Needs slots from Initialize. With 20 slots, a bag of 16 leaves slots 16 to 19 disabled, and
    /// a bag of 24 leaves items 20 to 23 unshown.
    /// </summary>
    public void UpdateUI(GameController.UIContentData content) {
        var data = content.PlayerData;
        var items = data.Bag;

        for (int i = 0; i < slots.Length; ++i) {
            if (i < items.Length) {
                slots[i].Set(items[i]);
            } else {
                slots[i].Disable();
            }
        }

        goldText.text = data.Gold.ToString();
    }

    private Slot[] slots;
    private SlotMenu slotMenu;
    private Text goldText;
    private bool isInitialized;
}
