/*
 * Lets the player pick one of three languages from a panel: each button stores the choice in
 * LocalizedString, raises languageChangeEvent so listeners can refresh their text, then closes the
 * panel.
 */
using UnityEngine;

public class LanguageSelect : MonoBehaviour {
	
		public GameObject LanguageSelectPanel;
		public static LanguageSelect current;


		public delegate void LanguageChangeDelegate();
		public static event LanguageChangeDelegate languageChangeEvent;


		void Awake()
		{
				current=this;
		}

		public void LanquageSelectBtnClicked()
		{
			LanguageSelectPanel.SetActive (true);
		}

		public void EnglishBtnClicked()
		{
				LocalizedString.selectedLanguage=LocalizedString.SelectedLanguage.English;
				LanguageChanged();
		}

		public void JapaneseBtnClicked()
		{
				LocalizedString.selectedLanguage=LocalizedString.SelectedLanguage.Japaness;
				LanguageChanged();
		}

		public void KoreanBtnClicked()
		{
				LocalizedString.selectedLanguage=LocalizedString.SelectedLanguage.Korean;
				LanguageChanged();
		}

		void LanguageChanged()
		{
			// The event is null when nothing has subscribed, hence the check; the panel closes
			// only after every handler has returned.
			if(languageChangeEvent!=null)
				{
						languageChangeEvent();
				}
				LanguageSelectPanel.SetActive(false);
		}

}
