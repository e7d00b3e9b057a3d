/*
 * Scrolls a horizontal strip of hero type cells so the selected cell slides into place, using
 * iTween to animate the strip's anchored x position.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class EquipScrollView : MonoBehaviour {

    HeroTypeCell[] heroTypes;

    public ScrollRect scrollView;
    public RectTransform thisTransform;

    int currentEquip;

    public Color HiddenColor;
    public Material HiddenMaterial;

    // Use this for initialization
    void Awake() {
        heroTypes = gameObject.GetComponentsInChildren<HeroTypeCell>();
    }

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }

    void OnEnable() {
        ScrollViewSetting();
    }

    void OnDisable() {
    }



    void ScrollViewSetting() {
    }


    void ScrollToCell() {
        // Each cell takes an equal share of the strip width. With width 1000, five cells and
        // currentEquip 2, the target x is -400. Any running tween is stopped first so two tweens
        // do not drive the position at once.
        var cellsize = thisTransform.sizeDelta.x / heroTypes.Length;
        var toPoint = cellsize * currentEquip;

        iTween.Stop( gameObject );
        iTween.ValueTo( gameObject, iTween.Hash(
            "from",thisTransform.anchoredPosition.x,
            "to", -toPoint,
            "time", 0.8f,
            "easetype", iTween.EaseType.easeOutExpo,
            "onUpdate", "SetScrollPostion"
        ));

    }

    void SetScrollPostion(float val) {
        thisTransform.anchoredPosition = new Vector2( val, 0 );
    }

    void find() {
    }
}
