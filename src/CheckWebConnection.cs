using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Asks the game server before paid accessory actions, and checks and backs up the save after them.
/// </summary>
public class CheckWebConnection : MonoBehaviour {

	public static CheckWebConnection current;

	void Awake() {
		current = this;
	}

	void Start() {
		BackupData.StartLogin ();
	}

	/// <summary>
	/// onSuccess runs once the server answers; otherwise the NeedInternet popup shows and onFail
	/// (may be null) runs when it closes.
	/// </summary>
	public void CheckInternet(Action onSuccess, Action onFail) {
		StartCoroutine (Check (onSuccess, onFail));
	}

	IEnumerator Check(Action onSuccess, Action onFail) {
		WWW www = new WWW (WebAccess.ServerURL + "gettime");
		yield return www;
		if (string.IsNullOrEmpty (www.error)) {
			if (onSuccess != null) {
				onSuccess ();
			}
		} else {
			PopUpControl.Show (string.Empty, LocalizedString.val (LocalizedString.TextKey.NeedInternet), LocalizedString.val (LocalizedString.TextKey.OK), onFail);
		}
	}

	/// <summary>
	/// Every write of the accessory list counts up fileCheck/ac_datacount, so a save holding
	/// accessories without a count was not written by the game and is not backed up.
	/// </summary>
	public void CheckFileAndBackUpFile() {
		if (SecureData.dataCount <= 0 && SaveData.data ["accessory"] ["currentOwnedAccessories"].Count > 0) {
			PopUpControl.Show (string.Empty, LocalizedString.val (LocalizedString.TextKey.FileCertificateFail), LocalizedString.val (LocalizedString.TextKey.OK));
			return;
		}
		BackupData.SavedataToBSServer ();
	}
}
