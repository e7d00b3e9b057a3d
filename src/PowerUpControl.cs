/*
 * Shows the sprite for a chosen power-up kind, then deactivates the object one second later.
 */
using UnityEngine;
using SimpleJSON;
using DG.Tweening;

public class PowerUpControl : MonoBehaviour {
    public SpriteRenderer UpImage;
    public Sprite[] sprites;

    public enum UpSort {
        Power,
        Critical,
        Speed,
        Health,
    }
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    public void SetPowerSort(UpSort sort) {
        // The enum's ordinal indexes sprites, so the array must list Power, Critical, Speed and
        // Health in that order.
        UpImage.sprite = sprites[(int)sort];
        Invoke( "deactive", 1f );
    }

    void deactive() {
        gameObject.SetActive( false );
    }
}
