/// <summary>
/// Everyday lines from "Talk - nomal", said in ChatControl's bubbles.
/// </summary>
public static class NomalTalk {
    public static void HeroDie() {
        ChatControl.Chat(TextParser.NomalTalkFile, "HeroDie");
    }

    public static void BackIsFull() {
        ChatControl.Chat(TextParser.NomalTalkFile, "BackIsFull");
    }
}
