/*
 * Tells the server the Lobby scene has started, with no user ID attached.
 */
using UnityEngine;

public class LobbyManager : MonoBehaviour {
    private void Start() {
        var map = new PacketMap(MessageID.OnStartScene.ToString());
        map.Put("sceneName", "Lobby");
        GameController.Instance.SendPacket(map);
    }
}
