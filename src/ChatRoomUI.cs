/*
 * Chat-room view; Start wires its close button to hide it through UIManager.
 */
using UnityEngine.UI;

/// <summary>
/// 聊天室
/// </summary>
public class ChatRoomUI : UIBase
{
    public Button btnClose;

    private void Start()
    {
        btnClose.onClick.AddListener(() => { UIManager.Instance.Hide<ChatRoomUI>(); });
    }
}
