/*
 * Runs accessory merging in three steps tracked by process: nothing selected, picking items, and
 * all items picked. MergeBtnClicked moves from nothing selected to picking. Once MergeCellSet
 * reports the full MergeItemCount, a click merges the picks after an internet check. The new grade
 * is one above the picked grade, capped at MaxGrade, with a warning first if the picks are already
 * at MaxGrade. After a merge, SetMergeFirstStep clears the selection and resets the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccessoryMergeControl : MonoBehaviour {

	public Text MergeExplain;
	public AccessoryMergeCell[] cells;
	public GameObject cellsPanel;
	public Text MergeBtnText;
	public GameObject MergeBtn;
	public enum MergeProcess{
		no,
		mergeStart,
		allMergeItemSelected
	}
	public MergeProcess process;

	public static AccessoryMergeControl current;
	bool NowMerge;
	[HideInInspector]
	public int currentSelectedAccessoryLv;
	void Awake(){
		current = this;
	}

	public void SetMergeFirstStep(){
		NowMerge = false;
		currentSelectedAccessoryLv = 0;
		// Clears the merge selection in save data so the next merge starts empty.
		AccessorySaveData.MergeCanceled ();
		MergeBtn.SetActive (true);
		cellsPanel.SetActive (false);
		MergeExplain.gameObject.SetActive (true);
		MergeExplain.text = AccessoryText.GetText (AccessoryText.AccessoryTextEnum.mergeExplain);
		MergeBtnText.text = AccessoryText.GetText (AccessoryText.AccessoryTextEnum.mergeStart);
		process = MergeProcess.no;
	}

	public void MergeBtnClicked(){
		if (process == MergeProcess.no) {
			process = MergeProcess.mergeStart;
			MergeBtn.SetActive (false);
			// MergeCellSet can already set allMergeItemSelected, so the check below may merge in
			// this same click.
			MergeCellSet ();
		}
		if (process == MergeProcess.allMergeItemSelected && !NowMerge) {
			// NowMerge blocks repeated merges until SetMergeFirstStep, a declined warning or a failed
			// check clears it.
			NowMerge = true;
			CheckWebConnection.current.CheckInternet(()=>{
				if(currentSelectedAccessoryLv > 0){
					// For example, grade 3 items make a grade 4 item; items at MaxGrade make
					// another MaxGrade item.
					int mergedAccessoryLv = currentSelectedAccessoryLv+1;
					if(mergedAccessoryLv > AccessoryData.MaxGrade){
						mergedAccessoryLv = AccessoryData.MaxGrade;
					}
					if(currentSelectedAccessoryLv < AccessoryData.MaxGrade){
						MergeActucalProcess(mergedAccessoryLv);
					}else{
						PopUpControl.Show(string.Empty, AccessoryText.GetText(AccessoryText.AccessoryTextEnum.gradeWarning),
							LocalizedString.val(LocalizedString.TextKey.No),
							LocalizedString.val(LocalizedString.TextKey.Yes),
							()=>{ NowMerge = false; },
							()=>{
								MergeActucalProcess(mergedAccessoryLv);
							}
						);
					}
				}
			}, ()=>{ NowMerge = false; });
		}
	}

	void MergeActucalProcess(int mergedAccessoryLv){
		// The picked items are deleted before the new one is added, and only then is the panel
		// reset.
		AccessorySaveData.DeleteMergedItem ();
		AccessoryControl.current.GetMergedItem (mergedAccessoryLv);
		SetMergeFirstStep ();
			
	}

	public void MergeCellSet(){
		var currentMergedDatas = AccessorySaveData.GetMergedDatas();
		if (currentMergedDatas.Count > 0) {
			cellsPanel.SetActive (true);
			// Only the first MergeItemCount cells are shown.
			int targetCount = AccessorySaveData.MergeItemCount;
			for (int i = 0; i < cells.Length; i++) {
				AccessoryMergeCell targetCell = cells [i];
				if (i < targetCount) {
					targetCell.gameObject.SetActive (true);
				} else {
					targetCell.gameObject.SetActive (false);
				}
			}
			MergeExplain.gameObject.SetActive (false);
		} else {
			cellsPanel.SetActive (false);
			MergeExplain.gameObject.SetActive (true);
			MergeExplain.text = AccessoryText.GetText (AccessoryText.AccessoryTextEnum.mergeExplain2);
		}

		// Every cell is cleared first, so cells beyond the current picks show no sprite.
		for (int i = 0; i < cells.Length; i++) {
			AccessoryMergeCell targetCell = cells [i];
			targetCell.SetData (null);
		}
		for (int i = 0; i < currentMergedDatas.Count; i++) {
			ACData data = currentMergedDatas [i];
			AccessoryMergeCell targetCell = cells [i];
			targetCell.SetData (data);
		}
		// The merge button comes back only when exactly MergeItemCount items are picked.
		if (currentMergedDatas.Count == AccessorySaveData.MergeItemCount) {
			MergeBtn.SetActive (true);
			MergeBtnText.text = AccessoryText.GetText (AccessoryText.AccessoryTextEnum.mergeGo);
			process = MergeProcess.allMergeItemSelected;
		} else {
			process = MergeProcess.mergeStart;
			MergeBtn.SetActive (false);
		}
	}
}
