/*
 * Runs the field scene HUD. Start registers the manager for UI updates, tells the server the Field
 * scene began, makes a "HUDs" container under the Canvas and wires the meteor button to its own
 * packet. Each UpdateUI sets the player's HP, EXP, level and gold, and keeps one CharacterHUD per
 * server object by index. The pool only grows: surplus HUDs are hidden, not destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FieldManager : MonoBehaviour, IUpdateUI {
    private void Start() {
        GameController.Instance.RegisterPanel(this);

        var map = new PacketMap(MessageID.OnStartScene.ToString());
        map.Put("userID", GameController.TestUserID.ToString());
        map.Put("sceneName", "Field");
        GameController.Instance.SendPacket(map);

        GameController.Instance.RegisterPanel(this);

        huds = new List<CharacterHUD>();
        hudParent = new GameObject("HUDs").transform;
        hudParent.SetParent(GameObject.Find("Canvas").transform, false);
        // As the first sibling the container is drawn before, and so beneath, the Canvas's other
        // UI.
        hudParent.SetAsFirstSibling();

        // The meteor packet carries only the user ID.
        MeteorButton.onClick.AddListener(()=>{
            var packet = new PacketMap(MessageID.OnClickMeteorButton.ToString());
            packet.Put("userID", GameController.TestUserID.ToString());
            GameController.Instance.SendPacket(packet);
        });
    }

    public void UpdateUI(GameController.UIContentData content) {
        var player = content.PlayerData;
        var objects = content.ServerObjects;

        // Without a character the HP bar keeps its last value.
        if (player.Character != null) {
            PlayerHPBar.Set(player.Character.HP, player.Character.HPMax);
        }

        // With 3 HUDs and 5 objects, AddHUD(2) runs; if objects later drop to 2, HUDs 2 to 4 are
        // hidden.
        if (huds.Count < objects.Count) {
            // 필요 개수  = 오브젝트 개수 - HUD 개수
            AddHUD(objects.Count - huds.Count);
        }

        for (int i = 0; i < huds.Count; ++i) {
            if (i < objects.Count) {
                var actor = objects[i] as GameActor;

                // An entry that is not a GameActor leaves its HUD as it was.
                if (actor != null) {
                    huds[i].gameObject.SetActive(true);
                    // TargetID is compared with the list index, so it names a position in
                    // ServerObjects; -1 highlights none.
                    huds[i].Set(actor.transform, actor.name, actor.HP, actor.HPMax, content.PlayerData.TargetID == i);

                    if (actor.IsStun) {
                        huds[i].ShowStunEffect(actor.StunTime);
                    }
                }
            } else {
                huds[i].gameObject.SetActive(false);
            }
        }

        PlayerEXPBar.Set(player.Exp, player.ExpMax);
        PlayerLevelText.text = player.Lv.ToString();
        PlayerGoldText.text = player.Gold.ToString();
    }

    private void AddHUD(int count) {
        for (int i = 0; i < count; ++i) {
            // Each clone sits under hudParent and its CharacterHUD is appended, keeping huds in
            // the same order as objects.
            GameObject hudObject = GameObject.Instantiate(HUDPrefab);
            hudObject.transform.SetParent(hudParent, false);
            huds.Add(hudObject.GetComponent<CharacterHUD>());
        }
    }

    public ProgressBar PlayerHPBar;
    public ProgressBar PlayerEXPBar;
    public Text PlayerLevelText;
    public Text PlayerGoldText;
    public GameObject HUDPrefab;
    private List<CharacterHUD> huds;
    private Transform hudParent;
    private bool isInitialized;

    public Button MeteorButton;
}
