/*
 * Shop panel that clones a template slot 30 times under SlotParent on first open and fills the
 * clones from content.ItemList on each UpdateUI. Slots are hidden by deactivating their whole
 * object, and clicking any slot sends OnClickSlot with its index. Open sends OnOpen and blocks
 * input; Close only releases input and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : MonoBehaviour, IUpdateUI {
    public class Slot {
        public Slot(int index, Transform transform) {
            gameObject = transform.gameObject;
            this.index = index;
            gameObject.name = "Slot (" + index + ")";
            button = transform.GetComponent<Button>();
            image = transform.Find("Image").GetComponent<Image>();
            costText = transform.Find("Cost").Find("Text").GetComponent<Text>();

            button.onClick.AddListener(OnClick);
        }

        public void Set(ItemData itemData) {
            Enable();

            // An item without a sprite counts as empty here; Count is not checked.
            if (itemData == null || itemData.Sprite == null) {
                Disable();
            } else {
                image.sprite = itemData.Sprite;
                costText.text = itemData.Cost.ToString();
            }
        }

        /// <summary>
        /// Enable and Disable toggle the whole slot object, so a hidden slot also cannot be
        /// clicked.
        /// </summary>
        public void Enable() {
            gameObject.SetActive(true);
        }

        public void Disable() {
            gameObject.SetActive(false);
        }

        public void OnClick() {
            var map = new PacketMap(MessageID.OnUpdateEventShopPanel.ToString());
            map.Put("userID", GameController.TestUserID + "");
            map.Put("eventType", "OnClickSlot");
            map.Put("slotIndex", index + "");
            GameController.Instance.SendPacket(map);
        }

        // Private
        private GameObject gameObject;
        private Button button;
        private Image image;
        private Text costText;
        private int index;
    }

    private void Start() {
        Open();
    }

    public void Open() {
        Initialize();

        var map = new PacketMap(MessageID.OnUpdateEventShopPanel.ToString());
        map.Put("userID", GameController.TestUserID + "");
        map.Put("eventType", "OnOpen");
        GameController.Instance.SendPacket(map);

        GameController.Instance.BlockInput(true);
        gameObject.SetActive(true);
    }

    public void Close() {
        GameController.Instance.BlockInput(false);
        gameObject.SetActive(false);
    }

    private void Initialize() {
        if (isInitialized) {
            return;
        }

        GameController.Instance.RegisterPanel(this);

        // Load slots
        slots = new Slot[slotLimit];
        // The first child is the template; it stays in place, so the clones follow it as children
        // 1 to 30.
        var slot = SlotParent.GetChild(0);

        for(int i = 0; i < slotLimit; ++i) {
            // Instantiate on a Transform clones its game object and returns the clone's Transform.
            var createdSlot = Instantiate(slot);
            createdSlot.SetParent(SlotParent, false);
            slots[i] = new Slot(i, createdSlot);
        }

        // The template is deactivated only after cloning, so the clones stay active while the
        // template is hidden.
        slot.gameObject.SetActive(false);

        isInitialized = true;
    }

    public void UpdateUI(GameController.UIContentData content) {
        var items = content.ItemList;

        for(int i = 0; i < slots.Length; ++i) {
            // With 30 slots and 12 items, slots 12 to 29 are hidden; items beyond 30 are not
            // shown.
            if(i < items.Count) {
                slots[i].Set(items[i]);
            } else {
                slots[i].Disable();
            }
        }
    }

    public Transform SlotParent;

    // Data
    private Slot[] slots;
    private bool isInitialized;
    private int slotLimit = 30;
}
