using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The modal popup (one OK button, or No on the left and Yes on the right) and the toast line. A
/// popup asked for while one is open waits until it closes. A button closes the popup first and then
/// runs its action; any action may be null.
/// </summary>
public class PopUpControl : MonoBehaviour {
    public static PopUpControl current;
    public delegate void PopUpEvent(bool show);
    /// <summary>
    /// True when a popup opens, false when it closes.
    /// </summary>
    public static event PopUpEvent popUpShowEvent;
    public static readonly float ToastTime = 2f;

    public GameObject Panel;
    public Text TitleText, MessageText;
    public GameObject OkBtn, LeftBtn, RightBtn;
    public Text OkBtnText, LeftBtnText, RightBtnText;
    public GameObject Toast;
    public Text ToastText;

    class PopUp {
        public string title, message, left, right;
        public System.Action leftAction, rightAction;
    }

    readonly Queue<PopUp> waiting = new Queue<PopUp>();
    PopUp showing;
    float toastLeft;

    void Awake() {
        current = this;
        Panel.SetActive(false);
        Toast.SetActive(false);
    }

    public static void Show(string title, string message, string button, System.Action onClose = null) {
        Show(title, message, null, button, null, onClose);
    }

    public static void Show(string title, string message, string leftButton, string rightButton, System.Action leftAction, System.Action rightAction) {
        current.waiting.Enqueue(new PopUp { title = title, message = message, left = leftButton, right = rightButton, leftAction = leftAction, rightAction = rightAction });
        if (current.showing == null)
            current.ShowNext();
    }

    public static void ShowToastMessage(string message) {
        current.Toast.SetActive(true);
        current.ToastText.text = message;
        current.toastLeft = ToastTime;
        Debug.Log("[toast] " + message);
    }

    public static void NotEnoughFairyStone() {
        Show(string.Empty, LocalizedString.val(LocalizedString.TextKey.NotEnoughFairyStone), LocalizedString.val(LocalizedString.TextKey.OK));
    }

    public static void NotEnoughTimeStone() {
        Show(string.Empty, LocalizedString.val(LocalizedString.TextKey.NotEnoughTimeStone), LocalizedString.val(LocalizedString.TextKey.OK));
    }

    void ShowNext() {
        if (waiting.Count == 0)
            return;
        showing = waiting.Dequeue();
        bool twoButtons = showing.left != null;
        TitleText.text = showing.title;
        MessageText.text = showing.message;
        OkBtn.SetActive(!twoButtons);
        LeftBtn.SetActive(twoButtons);
        RightBtn.SetActive(twoButtons);
        OkBtnText.text = showing.right;
        LeftBtnText.text = showing.left;
        RightBtnText.text = showing.right;
        Panel.SetActive(true);
        Debug.Log("[popup] " + showing.title + " | " + showing.message + " | " + (twoButtons ? showing.left + "/" : string.Empty) + showing.right);
        if (popUpShowEvent != null)
            popUpShowEvent(true);
    }

    /// <summary>
    /// The No button of a two-button popup.
    /// </summary>
    public void LeftBtnClicked() {
        if (showing != null)
            Close(showing.leftAction);
    }

    /// <summary>
    /// The Yes button of a two-button popup.
    /// </summary>
    public void RightBtnClicked() {
        if (showing != null)
            Close(showing.rightAction);
    }

    /// <summary>
    /// The single button of a one-button popup.
    /// </summary>
    public void OKBtnClicked() {
        RightBtnClicked();
    }

    void Close(System.Action action) {
        showing = null;
        Panel.SetActive(false);
        if (popUpShowEvent != null)
            popUpShowEvent(false);
        if (action != null)
            action();
        if (showing == null)
            ShowNext();
    }

    // Toasts fade on real time, so they also go while the accessory view stops the game.
    void Update() {
        if (toastLeft > 0) {
            toastLeft -= Time.unscaledDeltaTime;
            if (toastLeft <= 0)
                Toast.SetActive(false);
        }
    }
}
