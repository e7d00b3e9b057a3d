/// <summary>
/// One line of a conversation.
/// </summary>
public class TalkItem {
    public Conversation.Talker talker;
    public bool left;
    public Conversation.Emotion emotion;
    public string talk;
}
