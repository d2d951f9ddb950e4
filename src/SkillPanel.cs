/*
 * Skill panel built like the bag panel but without a slot menu or counts. On first open it wraps
 * each child of "Slots" as a slot, and UpdateUI shows skill icons from PlayerData.Skills in order.
 * Clicking a slot whose image is showing sends OnClickSlot with its index, while empty slots
 * ignore clicks. Open and Close send OnOpen and OnClose and block or release input.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillPanel : MonoBehaviour, IUpdateUI {
    public class Slot {
        /// <summary>
        /// A missing "Image" child makes Find return null and the constructor throw.
        /// </summary>
        public Slot(int index, Transform transform) {
            this.index = index;

            transform.gameObject.name = "Slot (" + index + ")";
            image = transform.Find("Image").GetComponent<Image>();
            button = transform.GetComponent<Button>();
            button.onClick.AddListener(OnClick);
        }

        public void Set(ItemData item) {
            Enable();

            // A skill with Count 0 or less is hidden even if it has a sprite.
            if (item == null || item.Count <= 0) {
                Disable();
            } else {
                image.sprite = item.Sprite;
            }
        }

        public void Disable() {
            image.enabled = false;
        }
        public void Enable() {
            image.enabled = true;
        }

        private void OnClick() {
            // image.enabled stands for "slot holds a skill"; only Set and Disable change it.
            if (image.enabled) {

                var map = new PacketMap(MessageID.OnUpdateEventSkillPanel.ToString());
                map.Put("userID", GameController.TestUserID + "");
                map.Put("eventType", "OnClickSlot");
                // The index goes to the server as a decimal string.
                map.Put("slotIndex", index + "");
                GameController.Instance.SendPacket(map);
            }
        }

        private Image image;
        private Button button;
        private int index;
    }

    private void Start() {
        Open();
    }

    /// <summary>
    /// Initialize runs once, so repeated calls only resend OnOpen and block input again.
    /// </summary>
    public void Open() {
        Initialize();


        gameObject.SetActive(true);

        var map = new PacketMap(MessageID.OnUpdateEventSkillPanel.ToString());
        map.Put("userID", GameController.TestUserID + "");
        map.Put("eventType", "OnOpen");
        GameController.Instance.SendPacket(map);

        // Stays blocked until Close passes false.
        GameController.Instance.BlockInput(true);
    }

    public void Close() {
        var map = new PacketMap(MessageID.OnUpdateEventSkillPanel.ToString());
        map.Put("userID", GameController.TestUserID + "");
        map.Put("eventType", "OnClose");
        GameController.Instance.SendPacket(map);

        GameController.Instance.BlockInput(false);

        gameObject.SetActive(false);
    }

    private void Initialize() {
        if (isInitialized) {
            return;
        }

        GameController.Instance.RegisterPanel(this);

        // Load slots
        Transform slotParent = transform.Find("Slots");
        // The slot count follows the hierarchy: eight children give slots 0 to 7.
        slots = new Slot[slotParent.childCount];

        for (int i = 0; i < slotParent.childCount; ++i) {
            slots[i] = new Slot(i, slotParent.GetChild(i));
        }

        isInitialized = true;
    }

    /// <summary>
    /// Needs slots from Initialize. With 8 slots and 3 skills, slots 3 to 7 are disabled; skills
    /// beyond the slot count are not shown.
    /// </summary>
    public void UpdateUI(GameController.UIContentData content) {
        var data = content.PlayerData;
        var items = data.Skills;

        for (int i = 0; i < slots.Length; ++i) {
            if (i < items.Count) {
                slots[i].Set(items[i]);
            } else {
                slots[i].Disable();
            }
        }
    }

    private Slot[] slots;
    private bool isInitialized;
}
