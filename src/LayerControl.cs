/*
 * Each frame sets every child sprite's sortingOrder from the object's height: y times 10/3,
 * truncated. For example, y 3 gives order 10.
 */
using UnityEngine;

public class LayerControl : MonoBehaviour {

    SpriteRenderer[] spriteParts;
	void Start () {
        spriteParts = transform.GetComponentsInChildren<SpriteRenderer>();
	}
	
	void Update () {
        Vector3 v = transform.position;

        float layer = (v.y * 10) / 3;

        changeSpriteLayer(layer);
    }

    void changeSpriteLayer(float layer)
    {
        Debug.Log(layer);
        foreach(SpriteRenderer sprite in spriteParts)
        {
            
            sprite.sortingOrder = (int)layer;
        }
    }
}
