/*
 * Binds each child of this panel to a quickslot button and keeps the buttons in sync with server
 * data. Opening the panel builds the slots once, registers the panel with GameController and sends
 * an OnOpen packet. GameController later calls UpdateUI with player data, and each slot click
 * sends an OnClickSlot packet carrying that slot's index.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickslotPanel : MonoBehaviour, IUpdateUI
{
	private Slot[] slots;

	private bool isInitialized;

	public class Slot
	{
		private Button button;

		private Image image;

		private Text count;

		private int index;

		public Slot(int index, Transform transform)
		{
			this.index = index;
			transform.gameObject.name = "Slot (" + index + ")";
			button = transform.GetComponent<Button>();
			image = transform.Find("Image").GetComponent<Image>();
			count = transform.Find("Count").GetComponent<Text>();
			button.onClick.AddListener(Click);
		}

		public void Set(ItemData itemData)
		{
			Enable();
			// Enable runs first so a slot hidden by an earlier update shows again; an item without
			// a sprite leaves it hidden.
			if (itemData == null || itemData.Sprite == null)
			{
				Disable();
				return;
			}
			image.sprite = itemData.Sprite;
			// A count of zero or less shows no number.
			if (itemData.Count > 0)
			{
				count.text = itemData.Count + "";
			}
			else
			{
				count.text = string.Empty;
			}
		}

		public void Enable()
		{
			image.enabled = true;
			count.gameObject.SetActive(true);
		}

		public void Disable()
		{
			image.enabled = false;
			count.gameObject.SetActive(false);
		}

		public void Click()
		{
			PacketMap packetMap = new PacketMap(MessageID.OnUpdateEventQuickslotPanel.ToString());
			packetMap.Put("userID", GameController.TestUserID + "");
			packetMap.Put("eventType", "OnClickSlot");
			packetMap.Put("slotIndex", index + "");
			GameController.Instance.SendPacket(packetMap);
		}
	}

	private void Start()
	{
		Open();
	}

	public void Open()
	{
		Initialize();
		PacketMap packetMap = new PacketMap(MessageID.OnUpdateEventQuickslotPanel.ToString());
		packetMap.Put("userID", GameController.TestUserID + "");
		packetMap.Put("eventType", "OnOpen");
		GameController.Instance.SendPacket(packetMap);
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	private void Initialize()
	{
		if (!isInitialized)
		{
			GameController.Instance.RegisterPanel(this);
			// Slot i is the i-th child in hierarchy order, so the order of the children fixes the
			// index sent on click.
			slots = new Slot[transform.childCount];
			for (int i = 0; i < transform.childCount; i++)
			{
				slots[i] = new Slot(i, transform.GetChild(i));
			}
			isInitialized = true;
		}
	}

	public void UpdateUI(GameController.UIContentData content)
	{
		PlayerData playerData = content.PlayerData;
		ItemData[] quickslots = playerData.Quickslots;
		for (int i = 0; i < slots.Length; i++)
		{
			// With 8 children and 5 quickslots, slots 5 to 7 are hidden.
			if (i < quickslots.Length)
			{
				slots[i].Set(playerData.Quickslots[i]);
			}
			else
			{
				slots[i].Disable();
			}
		}
	}
}
