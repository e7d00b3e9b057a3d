/*
 * One tab of the tournament tab group. It sets a localized caption for its tab kind, on enable and
 * on every language-change event. SetOn swaps the sprite and text color and shows the linked
 * content. Selecting the costume or quest tab asks that panel to rebuild.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentToggleItem : MonoBehaviour {

	public enum TmSort{ranking, costume, quest};
	public Image BtnImage;
	public Sprite SelectedSprite;
	public Sprite UnSelectedSprite;
	public Color SelectedColor;
	public Color UnSelectedColor;
	public Text BtnText;
	public GameObject ToggledItem;
	public ShadowText Toggle1;
	public TmSort sort;

	private void OnEnable() {
		LanguageChange ();
		// Needs a Toggle on the same GameObject. Its state is applied on every enable so the
		// visuals match when the tab is shown again.
		Toggle t = gameObject.GetComponent<Toggle>();
		this.SetOn (t.isOn);

		LanguageSelect.languageChangeEvent += LanguageChange;
	}

	private void OnDisable() {
		LanguageSelect.languageChangeEvent -= LanguageChange;
	}

	private void LanguageChange() {

		switch(this.sort) {
		case TmSort.ranking: 
				Toggle1.text = LocalizedString.val(LocalizedString.TextKey.RankTab);
			break;
		case TmSort.costume:
				Toggle1.text = LocalizedString.val(LocalizedString.TextKey.ManagerCostume);
			break;
		case TmSort.quest:
				Toggle1.text= TournamentTextControl.GetTournamentText(TournamentTextControl.TournamentTextSort.quest);
			break;
		}
	}

	
	public void SetOn(bool On) {
		
		if (ToggledItem != null) {
			ToggledItem.SetActive (On);
		}
		
		if (On) {
			BtnImage.sprite = SelectedSprite;
			BtnText.color = SelectedColor;
			
			if(sort == TmSort.costume) {
				// Costume and quest content is rebuilt on each selection, so it reflects current
				// data.
				ManagerCostumeScrollView.current.SetCells();
			}

			if(sort == TmSort.quest) {
				TournamentQuestControl.current.SetData();
			}

		} else {
			BtnImage.sprite = UnSelectedSprite;
			BtnText.color = UnSelectedColor;
		}
		
	}
	
	
}
