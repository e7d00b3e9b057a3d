/*
 * Top bar of the accessory view, showing a localized title and the time stone and fairy stone
 * counts. While enabled, it updates on stone changes and language changes. BackBtn saves, hides
 * the view and sets time back to normal speed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AccessoryViewController : MonoBehaviour {

	public Text TitleText;

	public Text FairyStoneAmount;
	public Text TimeStoneAmount;

	public static AccessoryViewController current;

	public GameObject AccessoryView;

	void Awake(){
		current = this;
	}

	// Use this for initialization
	void Start () {
		TitleText.text = AccessoryText.GetText (AccessoryText.AccessoryTextEnum.accessory);
		SetTimeStone ();
		SetFairyStone ();
	}

	void OnEnable(){
		SetAmountText ();
		ItemData.reduceStoneEvent += SetAmountText;
		LanguageSelect.languageChangeEvent += LanguageChange;
		TitleText.text = AccessoryText.GetText (AccessoryText.AccessoryTextEnum.accessory);
	}

	/// <summary>
	/// Unsubscribing on disable keeps the static events from calling into a hidden view.
	/// </summary>
	void OnDisable(){
		ItemData.reduceStoneEvent -= SetAmountText;
		LanguageSelect.languageChangeEvent -= LanguageChange;
	}

	void LanguageChange(){
		TitleText.text = AccessoryText.GetText (AccessoryText.AccessoryTextEnum.accessory);
	}

	public void SetAmountText(){
		SetTimeStone ();
		SetFairyStone ();
	}

	void SetTimeStone(){
		TimeStoneAmount.text = ItemData.TimeStoneAmount.ToString ();
	}

	void SetFairyStone(){		
		FairyStoneAmount.text = ItemData.CurrentFairyStone.ToString ();
	}

	public void BackBtn(){
		SaveData.SaveActucal ();
		AccessoryView.SetActive (false);
		Time.timeScale = 1f;

	}

	IEnumerator LoadMainView(){
		// Loads the MainView scene asynchronously; the coroutine resumes once loading finishes.
		AsyncOperation mainScene = Application.LoadLevelAsync ("MainView");
		yield return mainScene;
	}


}
