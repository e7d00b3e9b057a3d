/*
 * Shows a news banner with a message and hides it fourteen seconds later. NewsFire is static and
 * goes through current, which Awake sets, so it throws if no instance has woken. val separately
 * looks up news strings by NewsText name.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewsControl : MonoBehaviour {
    public enum NewsText
    {
        thankFairyA,
        sendFariyStone,
        fairyStoneJoke
    }

    public static string val(NewsText news)
    {
        return TextParser.GetNews(news.ToString());
    }


    public GameObject Notification;
    public Text Dailynews,Shadow;

    public static NewsControl current;

    void Awake()
    {
        current = this;
    }

    public static void NewsFire(string news)
    {

        current.Notification.SetActive(true);
        current.Dailynews.text = news;
        current.Shadow.text = news;
        // Each call cancels the earlier hide, so every message shows for the full 14 seconds.
        current.Deactive();
    }

    void Deactive()
    {
        CancelInvoke("DeactiveNotification");
        // Invoke finds the method by its string name, so renaming DeactiveNotification stops the
        // banner from hiding without a compile error.
        Invoke("DeactiveNotification",14f);
    }

    void DeactiveNotification()
    {
        Notification.SetActive(false);
    }

}
