using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public delegate void WebDataDelegate();

/// <summary>
/// Base of the game's server calls. A subclass sets RequestEnd, then keeps the WWW that GET or POST
/// returns in response; RequestEnd runs once the reply is in, requestErrorEvent fires on a failure.
/// The wait follows frames, not scaled time, so it also finishes while timeScale is 0.
/// </summary>
public class WebAccess : MonoBehaviour {

	/// <summary>
	/// The game server's base URL, from the GAME_SERVER_URL setting.
	/// </summary>
	public static string ServerURL {
		get {
			string url = Environment.GetEnvironmentVariable ("GAME_SERVER_URL");
			if (string.IsNullOrEmpty (url)) {
				url = "http://127.0.0.1:5080/";
			}
			return url.EndsWith ("/") ? url : url + "/";
		}
	}

	public WebDataDelegate RequestEnd;
	public WWW response;

	public static event WebDataDelegate requestErrorEvent;

	public WWW GET(string path) {
		return Request (new WWW (ServerURL + path));
	}

	public WWW POST(string path, Dictionary<string, string> form) {
		WWWForm data = new WWWForm ();
		foreach (KeyValuePair<string, string> field in form) {
			data.AddField (field.Key, field.Value ?? string.Empty);
		}
		return Request (new WWW (ServerURL + path, data));
	}

	WWW Request(WWW www) {
		StartCoroutine (WaitForRequest (www, RequestEnd));
		return www;
	}

	IEnumerator WaitForRequest(WWW www, WebDataDelegate end) {
		yield return www;
		if (string.IsNullOrEmpty (www.error)) {
			if (end != null) {
				end ();
			}
		} else {
			Debug.Log ("WWW Error : " + www.error);
			if (requestErrorEvent != null) {
				requestErrorEvent ();
			}
		}
	}
}
