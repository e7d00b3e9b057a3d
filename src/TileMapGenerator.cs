/*
 * Lays out this object's children in a grid of tileX columns, 0.16 units apart, filling rows
 * downward. It also runs in the editor and relays the grid when matchTiles is ticked or the child
 * count changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TileMapGenerator : MonoBehaviour {
	public int tileX;
	public int tileY;
	public bool matchTiles;
	private int tileCount;

	void Start () {
		placeTile ();
	}
	
	void Update () {
		if (matchTiles) {
			placeTile();
			matchTiles = false;
		}

		if (tileCount != transform.childCount) {
			placeTile ();
		}
	}

	void placeTile(){

		tileCount = transform.childCount;
		for (int i = 0; i < tileCount; i++) {
			Transform t = transform.GetChild(i);
			Vector3 vector;
			// For example, tileX 4 and i 6 give (0.32, -0.16, 0); a tileX of zero makes the modulo
			// throw.
			if(i>tileX-1)
				vector = new Vector3(i%tileX*0.16f,-(i/tileX)*0.16f,0);
			else
				vector = new Vector3(i*0.16f,0f,0f);
			
			t.localPosition = vector;
		}
	}
}
