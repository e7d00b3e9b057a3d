/*
 * Tab button on the accessory screen that swaps its sprite and text colour, shows or hides its
 * linked content and keeps its label translated. Selecting the merge tab starts a merge at its
 * first step; selecting any other tab drops a merge in progress and refreshes the accessory list.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ac_ToggleItem : MonoBehaviour
{

    public Image BtnImage;
    public Sprite SelectedSprite;
    public Sprite UnSelectedSprite;
    public Color SelectedColor;
    public Color UnSelectedColor;
    public Text BtnText;

    public GameObject ToggledItem;

    public ShadowText Toggle1;
    public enum ToggleSort
    {
        showHero,
        getAccessory,
        mergeAccessory,
    }
    public ToggleSort sort;
    // Start is called before the first frame update
    void Start()
    {
        // The starting state comes from the sibling Toggle, so a tab that is on in the scene runs
        // its SetOn(true) side effects at start.
        Toggle toggle = gameObject.GetComponent<Toggle>();
        SetOn(toggle.isOn);

        switch (sort)
        {
            case ToggleSort.getAccessory: Toggle1.text = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.getAccessory); break;
            case ToggleSort.mergeAccessory: Toggle1.text = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.mergeAccessory); break;
            case ToggleSort.showHero: Toggle1.text = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.showHero);break;
        }
        // Removed in OnDestroy, so a destroyed tab receives no language changes.
        LanguageSelect.languageChangeEvent += LanguageChange;
    }

    void OnDestroy()
    {
        LanguageSelect.languageChangeEvent -= LanguageChange;
    }

    void LanguageChange()
    {
        switch (sort)
        {
            case ToggleSort.getAccessory: Toggle1.text = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.getAccessory); break;
            case ToggleSort.mergeAccessory: Toggle1.text = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.mergeAccessory); break;
            case ToggleSort.showHero: Toggle1.text = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.showHero); break;
        }
    }

    /// <summary>
    /// ToggledItem is optional. Only turning a tab on touches the merge state; turning one off
    /// changes just its looks.
    /// </summary>
    public void SetOn(bool On)
    {
        if (ToggledItem != null)
        {
            ToggledItem.SetActive(On);
        }
        if (On)
        {
            BtnImage.sprite = SelectedSprite;
            BtnText.color = SelectedColor;
            if (sort == ToggleSort.mergeAccessory)
            {
                AccessoryMergeControl.current.SetMergeFirstStep();
            }
            else
            {
                // Clears the selected level and merge step and cancels the saved merge before the
                // list redraws, so no half-made selection carries over.
                AccessoryMergeControl.current.currentSelectedAccessoryLv = 0;
                AccessoryMergeControl.current.process = AccessoryMergeControl.MergeProcess.no;
                AccessorySaveData.MergeCanceled();
                AccessoryListViewControl.current.SetCell();
            }
        }
        else
        {
            BtnImage.sprite = UnSelectedSprite;
            BtnText.color = UnSelectedColor;
        }
    }
}
