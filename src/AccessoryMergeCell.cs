/*
 * One slot in the merge panel. It shows an accessory's sprite and, when clicked, removes that
 * accessory from the merge selection, then refreshes the merge panel and the list.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccessoryMergeCell : MonoBehaviour {

	public Image AccessoryImg;
	private ACData accessoryData;
	public void SetData(ACData data){
		// A null leaves the previous accessoryData in place, so UnMergeClicked acts on the last
		// accessory given to SetData.
		if (data == null) {
			AccessoryImg.gameObject.SetActive (false);
		} else {
			AccessoryImg.gameObject.SetActive (true);
			accessoryData = data;
			Sprite targetSprite = AccessoryControl.current.AcSprites [accessoryData.acType];
			AccessoryImg.sprite = targetSprite;
		}
	}

	public void UnMergeClicked(){
		accessoryData.merged = false;
		AccessorySaveData.ChangeAccessoryData (accessoryData, ()=>{
			AccessoryMergeControl.current.MergeCellSet();
			AccessoryListViewControl.current.SetCell();	
		});
	}

}
