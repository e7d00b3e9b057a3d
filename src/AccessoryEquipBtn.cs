/*
 * One equipped-accessory slot. SetData shows an accessory's sprite and grade color, or an empty
 * slot for null; UnEquip opens the explain panel for the accessory it holds.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccessoryEquipBtn : MonoBehaviour {

	public Image AccessoryImg;
	public Image BackImg;
	public Color EquipedColor;
	public Color UnEquipedColor;
	private ACData accessoryData;
	public GameObject EmptyText;
	private bool Equiped;

	public void SetData(ACData data){
		
		if (data == null) {
			AccessoryImg.gameObject.SetActive (false);
			accessoryData = null;
			AccessoryImg.sprite = null;
			BackImg.color = UnEquipedColor;
			Equiped = false;
			EmptyText.SetActive (true);
		} else {
			AccessoryImg.gameObject.SetActive (true);
			accessoryData = data;
			Sprite targetSprite = AccessoryControl.current.AcSprites [data.acType];
			AccessoryImg.sprite = targetSprite;
			// Grades start at 1, so grade 1 uses color index 0.
			BackImg.color = AccessoryExplain.current.GradeTextColor [data.lv - 1];
			Equiped = true;
			EmptyText.SetActive (false);
		}
	}

	public void UnEquip(){
		// Clicking an empty slot does nothing.
		if (Equiped) {
			AccessoryExplain.current.ShowExplainPanel (accessoryData, false);
		}
	}

}
