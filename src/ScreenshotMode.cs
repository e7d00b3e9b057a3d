/*
 * Shows a screenshot-mode label and stores a screen number typed into an input field in a static
 * value that other classes can read.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenshotMode : MonoBehaviour {

	public bool nowScreenshotMode;
	public Text LogLabel;
	public InputField DataInput;

	public static int currentScreen = 0;

	void Start() {
		if (nowScreenshotMode) {
			LogLabel.text = "NOW SCREEN SHOT MODE";
		}
	}

	public void DataValueChane(string val) {
		currentScreen = int.Parse (DataInput.text);
		Debug.Log ("currentScreen : " + currentScreen);
		LogLabel.text = "SELECTED SCREEN DATA " + currentScreen;
	}
}
