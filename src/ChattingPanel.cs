/*
 * Sends chat messages and shows the chat history. Send packs the input text and the name of the
 * menu selected in MenuBar into an OnUpdateEventChattingPanel packet and clears the field, while
 * UpdateUI rebuilds the whole log text from content.ChattingLogs each time.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ChattingPanel : MonoBehaviour, IUpdateUI {
    private void Start() {
        SendButton.onClick.AddListener(Send);

        // One builder is reused; UpdateUI resets its Length instead of allocating.
        text = new StringBuilder();

        GameController.Instance.RegisterPanel(this);

        ChattingLog.text = string.Empty;
    }

    public void Send() {
        var map = new PacketMap(MessageID.OnUpdateEventChattingPanel.ToString());
        map.Put("eventType", "OnClickSendButton");
        map.Put("userID", GameController.TestUserID.ToString());
        map.Put("kind", MenuBar.SelectedMenu.Name);
        // The typed text is wrapped between marker strings before sending.
        map.Put("message", string.Format("&^ignore^&{0}&^endignore^&", InputField.text));
        GameController.Instance.SendPacket(map);

        InputField.text = string.Empty;
    }

    public void UpdateUI(GameController.UIContentData content) {
        // 채팅로그 갱신
        text.Length = 0;
        // A newline goes only between entries: two logs give "a : hi\nb : yo" with no trailing
        // newline, and an empty list leaves the log blank.
        for (int i = 0; i < content.ChattingLogs.Count; ++i) {
            text.Append(string.Format("{0} : {1}", content.ChattingLogs[i].sender, content.ChattingLogs[i].message));

            if (i != content.ChattingLogs.Count - 1) {
                text.Append("\n");
            }
        }

        ChattingLog.text = text.ToString();
    }

    public Button SendButton;
    public Text ChattingLog;
    public InputField InputField;
    public HighlightMenuBar MenuBar;
    public ScrollRect ScrollRect;

    private StringBuilder text;
}
