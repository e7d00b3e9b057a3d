using UnityEngine;
using System.Collections;

/// <summary>
/// Server login and the save backup. The platform sign-in asks for the login in the logo scene;
/// it runs on CheckWebConnection each time MainView starts, so loginCompleteEvent reaches the
/// components that subscribed in their Start.
/// </summary>
public static class BackupData {

	static readonly string LoginURL = "login";
	static readonly string BackupURL = "backup";

	public static event WebDataDelegate loginCompleteEvent;

	static bool loginRequested;
	static bool loggedIn;

	public static void Login() {
		loginRequested = true;
		StartLogin ();
	}

	/// <summary>
	/// Called by CheckWebConnection.Start; does nothing before the sign-in or outside MainView.
	/// </summary>
	public static void StartLogin() {
		if (loginRequested && CheckWebConnection.current) {
			CheckWebConnection.current.StartCoroutine (LoginRequest ());
		}
	}

	static IEnumerator LoginRequest() {
		// One frame on, every component of the scene has run Start.
		yield return null;
		WWWForm form = new WWWForm ();
		form.AddField ("nickName", NativeControl.UserName ?? string.Empty);
		WWW www = new WWW (WebAccess.ServerURL + LoginURL, form);
		yield return www;
		if (string.IsNullOrEmpty (www.error)) {
			loggedIn = true;
			if (loginCompleteEvent != null) {
				loginCompleteEvent ();
			}
		} else {
			Debug.Log ("login error : " + www.error);
		}
	}

	/// <summary>
	/// Uploads SaveData.data with its accessory write count; a player without a nickname has no
	/// backup. The server refuses a save older than its backup.
	/// </summary>
	public static void SavedataToBSServer() {
		string nickName = NativeControl.UserName;
		if (loggedIn && !string.IsNullOrEmpty (nickName) && CheckWebConnection.current) {
			CheckWebConnection.current.StartCoroutine (Upload (nickName));
		}
	}

	static IEnumerator Upload(string nickName) {
		WWWForm form = new WWWForm ();
		form.AddField ("nickName", nickName);
		form.AddField ("count", SecureData.dataCount.ToString ());
		form.AddField ("data", SaveData.data.ToString ());
		WWW www = new WWW (WebAccess.ServerURL + BackupURL, form);
		yield return www;
		if (string.IsNullOrEmpty (www.error) && www.text == "NOTMATCHED") {
			PopUpControl.Show (string.Empty, LocalizedString.val (LocalizedString.TextKey.SaveFileNotMatched), LocalizedString.val (LocalizedString.TextKey.OK));
		} else {
			Debug.Log ("backup : " + (string.IsNullOrEmpty (www.error) ? www.text : www.error));
		}
	}
}
