using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A label drawn twice, over its shadow copy; setting text writes both.
/// </summary>
public class ShadowText : MonoBehaviour {
    public Text Label, Shadow;

    public string text {
        get { return Label.text; }
        set {
            Label.text = value;
            Shadow.text = value;
        }
    }
}
