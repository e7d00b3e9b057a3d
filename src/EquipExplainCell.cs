/*
 * Fills one explanation row with an icon and text. When locked, it tints the icon with RockedColor
 * and shows a localized label plus "Lv.n"; otherwise it clears the level text and resets the tint.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipExplainCell : MonoBehaviour {
	public Image iconImage;
	public Text ExplainText;
	public Text LvText;
	public Color RockedColor;
	
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void setImage(Sprite image, string Text, int lv, bool rocked) {
		iconImage.sprite = image;
		ExplainText.text = Text;
		if (rocked) {
			LvText.text = "<color=#ffffff>"+LocalizedString.val(LocalizedString.TextKey.UnRock)+"</color>\n"+"Lv."+lv.ToString();
			iconImage.color = RockedColor;
		}else {
			LvText.text = string.Empty;
			iconImage.color = Color.white;
		}
	}

}
