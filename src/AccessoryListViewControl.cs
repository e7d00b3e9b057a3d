/*
 * Shows the saved accessories in a scroll list built from a pool of reused cells. Start creates 90
 * hidden cells under the scroll panel and then calls SetCell. SetCell hides every pooled cell and
 * activates one cell per accessory, in list order, filling each through SetAccessoryData. When
 * there are more accessories than cells, the pool grows first and the cells are filled after the
 * new ones exist.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class AccessoryListViewControl : MonoBehaviour {

	public AccessoryListViewCell Cell;
	public List<AccessoryListViewCell> PooledItems;

	public Transform ScrollViewPanel;
	[HideInInspector]
	public static int currentAccessoryCount;

	public static AccessoryListViewControl current;
	private List<ACData> data;

	private int pooledCount = 90;
	private bool WillGrow = true;

	void Awake(){
		current = this;
	}

	// Use this for initialization
	void Start () {
		PooledItems = new List<AccessoryListViewCell>();
		for (int i = 0; i < pooledCount; i++) {
			var item = Instantiate(Cell);
			item.transform.SetParent(ScrollViewPanel);
			item.transform.localScale = Vector3.one;
			item.gameObject.SetActive(false);
			PooledItems.Add(item);
		}
		SetCell ();
	}


	public void SetCell(){		
		Renew ();
	}

	private void set_cell(){
		data = AccessorySaveData.currentAccessories;
		currentAccessoryCount = data.Count;
		Debug.Log ("currentAccessoryCount : " + data.Count);
		Debug.Log ("PooledItems.Count : " + PooledItems.Count);
		if (currentAccessoryCount > PooledItems.Count) {
			// For example, 95 accessories and 90 cells add 7 cells, two more than needed, and
			// AddPooledItems then fills all 95.
			AddPooledItems (currentAccessoryCount-PooledItems.Count + 2, null);
		} else {
			for(int i= 0; i < data.Count; i++){
				var item = getCell();
				item.SetAccessoryData(data[i]);
			}
		}
	}

	void AddPooledItems(int count, Action callBack){
		Debug.Log ("AddPooledItems : " + count);
		for (int i = 0; i < count; i++) {
			var item = Instantiate(Cell);
			item.transform.SetParent(ScrollViewPanel);
			item.transform.localScale = Vector3.one;
			item.gameObject.SetActive(false);
			PooledItems.Add(item);
			// Filling waits for the last new cell so that getCell sees the grown pool; a count of
			// 0 fills nothing.
			if(i == count -1){
				for (int k = 0; k < data.Count; k++) {
					var item2 = getCell();
					item2.SetAccessoryData(data[k]);
				}
			}
		}
	}

	void Renew(){
		Debug.Log ("Renew");
		for (int i = 0; i < PooledItems.Count; i++) {
			var item = PooledItems [i];
			item.gameObject.SetActive (false);
			// set_cell runs only after the last cell is hidden, so getCell can hand out every cell
			// again.
			if (i == PooledItems.Count - 1) {
				set_cell ();
				return;
			}
		}
	}

	AccessoryListViewCell getCell(){
		for (int i = 0; i < PooledItems.Count; i++) {
			var item = PooledItems [i];
			// An inactive cell is free; activating it reserves it for this call.
			if (!item.gameObject.activeInHierarchy) {
				item.gameObject.SetActive (true);
				return item;
			}
		}
		// WillGrow starts true, so an exhausted pool adds a cell instead of returning null.
		if (WillGrow) {
			var instCell = Instantiate(Cell);
			instCell.transform.SetParent(ScrollViewPanel);
			instCell.transform.localScale = Vector3.one;
			PooledItems.Add (instCell);
			return instCell;
		} else {
			return null;
		}
	}
}
