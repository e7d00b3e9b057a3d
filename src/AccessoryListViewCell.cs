/*
 * Renders one accessory in the list. It shows stars per level, a sprite and tint from
 * AccessoryControl, a name tinted with the detail panel's grade colors, and new and favorite
 * markers. The background shows a merged, equipped (with set name image) or unequipped state. A
 * tap clears the new flag, saves it and opens the detail panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AccessoryListViewCell : MonoBehaviour {

    public Image AccessoryImg;
    public Image[] StarGrades;
    public ACData currentData;
    public Image Background;
    public Image InnerBackground;

    public Text AcName;
    public GameObject NewIndicator;
    public Color UnEquipedColor;
    public Color EquipedColor;
    public Color MergedColor;

    public Image AcSetName;
    public Sprite[] ACSetNameImgs;
    public GameObject FavoriteIndicator;

    public void SetAccessoryData(ACData data)
    {
        currentData = data;

     
        

        int level = currentData.lv;

        // Borrows the detail panel's grade colors, so that panel must have run Awake; lv must be
        // at least 1.
        Color nameColor = AccessoryExplain.current.GradeTextColor[level - 1];


        for (int i=0; i< level; i++)
        {
            StarGrades[i].gameObject.SetActive(true);
        }

        for (int i = level; i < StarGrades.Length; i++)
        {
            StarGrades[i].gameObject.SetActive(false);
        }

        Sprite acSprite = AccessoryControl.current.AcSprites[data.acType];
        Color imgcolor = AccessoryControl.current.AcColorType[data.colorType];

        AccessoryImg.sprite = acSprite;
        AccessoryImg.color = imgcolor;
        AcName.text = currentData.name;


        AcName.color = nameColor;

        NewIndicator.SetActive(data.isNew);
        FavoriteIndicator.SetActive(currentData.favorite);
        SetChangeColor();

    }


    public void SetChangeColor()
    {
        // The merged state takes priority over equipped and hides the set name.
        if (currentData.merged)
        {
            Background.color = MergedColor;
            AcSetName.gameObject.SetActive(false);
        }
       else if (currentData.equiped)
        {
            Background.color = EquipedColor;
            AcSetName.gameObject.SetActive(true);

            int setNumber = currentData.equipSet;
            // equipSet indexes ACSetNameImgs directly, so set 0 uses the first image.
            AcSetName.sprite = ACSetNameImgs[setNumber];
        }
        else
        {
            Background.color = UnEquipedColor;
            AcSetName.gameObject.SetActive(false);
        }
    }

    public void ShowExplainView()
    {
        // The cleared new flag is saved before the panel opens, and isNew false gives the normal
        // buttons rather than OK.
        currentData.isNew = false;
        AccessorySaveData.ChangeAccessoryData(currentData);
        AccessoryExplain.current.ShowExplainPanel(currentData, false);
    }

}
