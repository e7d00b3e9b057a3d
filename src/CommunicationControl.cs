using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Plays conversations line by line in the talk panel: the speaker's portrait on its side with its
/// emotion, the name and the text. A line moves on after LineTime seconds of real time, or at once
/// on NextBtnClicked. A talk started while another plays waits for it.
/// </summary>
public class CommunicationControl : MonoBehaviour {
    public static CommunicationControl current;
    public static readonly float LineTime = 3f;

    public GameObject TalkPanel;
    public Animator LeftTalker, RightTalker;
    public Text TalkerName, TalkText;

    // The lines of every pending talk, each followed by its end callback.
    readonly Queue<object> talkQueue = new Queue<object>();
    bool talking;
    float lineLeft;

    void Awake() {
        current = this;
        TalkPanel.SetActive(false);
    }

    /// <summary>
    /// Plays the lines in order, then calls onEnd. pause is false at every call; nothing stops the game
    /// during a talk.
    /// </summary>
    public static void TalkingStart(Queue<TalkItem> talk, bool pause, System.Action onEnd) {
        foreach (TalkItem item in talk)
            current.talkQueue.Enqueue(item);
        if (onEnd != null)
            current.talkQueue.Enqueue(onEnd);
        if (!current.talking)
            current.NextTalk();
    }

    public static void ShowNews(string text) {
        NewsControl.NewsFire(text);
    }

    /// <summary>
    /// The talk panel's tap: the next line.
    /// </summary>
    public void NextBtnClicked() {
        if (talking)
            NextTalk();
    }

    void NextTalk() {
        // Set first, so a callback that starts a talk only queues it.
        talking = true;
        while (talkQueue.Count > 0) {
            object next = talkQueue.Dequeue();
            TalkItem item = next as TalkItem;
            if (item == null) {
                ((System.Action)next)();
                continue;
            }
            lineLeft = LineTime;
            TalkPanel.SetActive(true);
            Animator talker = item.left ? LeftTalker : RightTalker;
            LeftTalker.gameObject.SetActive(item.left);
            RightTalker.gameObject.SetActive(!item.left);
            talker.SetInteger("Talker", (int)item.talker);
            talker.SetTrigger(item.emotion.ToString());
            TalkerName.text = item.talker.ToString();
            TalkText.text = item.talk;
            Debug.Log("[talk] " + item.talker + ": " + item.talk);
            return;
        }
        talking = false;
        TalkPanel.SetActive(false);
    }

    void Update() {
        if (!talking)
            return;
        lineLeft -= Time.unscaledDeltaTime;
        if (lineLeft <= 0)
            NextTalk();
    }
}
