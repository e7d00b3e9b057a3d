/*
 * Wraps a strip of background tiles. Start measures the strip's width from its children, and
 * Update moves the strip three widths right once its x reaches the reset point.
 */
using UnityEngine;

public class BackgroundItem : MonoBehaviour
{
    
    public float resetValue = 0f;

    [HideInInspector]
    float tileSize;
    // Start is called before the first frame update
    void Start()
    {
        
        SpriteRenderer[] tiles = this.transform.GetComponentsInChildren<SpriteRenderer>();
        int tileCount = tiles.Length;
        SpriteRenderer firstTile = tiles[0];
        float sizeX = firstTile.bounds.size.x;
        // Spacing matches FloorSetting: 12 tiles of width 1.28 become 1.27 each, 15.24 in total,
        // with a reset point of -18.24.
        sizeX = (float)System.Math.Round(sizeX, 3) - 0.01f;
        tileSize = tileCount * sizeX;
        resetValue = -(tileSize + 3f);

    }

    // Update is called once per frame
    void Update()
    {
        if (this.transform.position.x <= resetValue)
        {
            this.transform.localPosition += Vector3.right * tileSize*3f;
        }
    }
}
