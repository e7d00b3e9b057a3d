using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Speech bubbles over the hero and the manager. Each line shows for ChatTime seconds, then the next
/// queued line, then the bubbles hide.
/// </summary>
public class ChatControl : MonoBehaviour {
    public static ChatControl current;
    public static readonly float ChatTime = 3f;

    public GameObject HeroBubble, ManagerBubble;
    public Text HeroChatText, ManagerChatText;

    readonly Queue<TalkItem> chats = new Queue<TalkItem>();
    bool chatting;
    float chatLeft;

    void Awake() {
        current = this;
        HeroBubble.SetActive(false);
        ManagerBubble.SetActive(false);
    }

    public static void EquipChatFire(EquipData.EquipType type) {
        Chat(TextParser.EquipTalkFile, type.ToString());
    }

    public static void ManagerCostumeChatFire(ManagerCostumeData.ManagerCostume costume) {
        Chat(TextParser.ManagerCostumeChatFile, costume.ToString());
    }

    /// <summary>
    /// Stages with a "Stage&lt;n&gt;" row in the story table get a chat; the others none.
    /// </summary>
    public static void ChatFire(int stage) {
        Chat(TextParser.StoryFile, "Stage" + stage);
    }

    public static void FirstTimeManagerCostumeChange() {
        Chat(TextParser.ManagerCostumeChatFile, "FirstTimeChange");
    }

    public static void Chat(string fileName, string key) {
        foreach (TalkItem item in TextParser.GetTalkItem(fileName, key))
            current.chats.Enqueue(item);
        if (!current.chatting)
            current.NextChat();
    }

    void NextChat() {
        HeroBubble.SetActive(false);
        ManagerBubble.SetActive(false);
        chatting = chats.Count > 0;
        if (!chatting)
            return;
        TalkItem item = chats.Dequeue();
        bool manager = item.talker == Conversation.Talker.manager;
        (manager ? ManagerBubble : HeroBubble).SetActive(true);
        (manager ? ManagerChatText : HeroChatText).text = item.talk;
        chatLeft = ChatTime;
        Debug.Log("[chat] " + item.talker + ": " + item.talk);
    }

    void Update() {
        if (chatting) {
            chatLeft -= Time.deltaTime;
            if (chatLeft <= 0)
                NextChat();
        }
    }
}
