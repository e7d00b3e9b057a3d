/*
 * Edit-mode helper: ticking nowSetting measures the child tiles, lines them up from x 0, stores
 * their count and total width for BackgroundScrollSetting, and clears the flag.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class FloorSetting : MonoBehaviour
{
    [HideInInspector]
    public int tileCount;
    [HideInInspector]
    public float tileSize;

    public bool nowSetting = false;
    void Start()
    {
        
    }

    void setting()
    {
        SpriteRenderer[] tiles = this.transform.GetComponentsInChildren<SpriteRenderer>();
        tileCount = tiles.Length;
        SpriteRenderer firstTile = tiles[0];
        float sizeX = firstTile.bounds.size.x;
        // Spacing is the first tile's width rounded to three decimals, less 0.01: a 1.5-wide tile
        // gives 1.49, so 4 tiles sit at 0, 1.49, 2.98 and 4.47, and tileSize is 5.96.
        sizeX = (float)System.Math.Round(sizeX, 3) - 0.01f;
        Debug.Log("sizeX : " + sizeX);
        tileSize = tileCount * sizeX;
        Debug.Log("tileSize : " + tileSize);
        Vector3 posChange = Vector3.zero;
        for (int i = 0; i < tiles.Length; i++)
        {
            SpriteRenderer tile = tiles[i];
            posChange.x = sizeX * i;
            tile.transform.localPosition = posChange;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (nowSetting)
        {
            setting();
            nowSetting = false;
        }
    }
}
