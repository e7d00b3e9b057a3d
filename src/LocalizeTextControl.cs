/*
 * Fills a fixed set of menu labels with localized strings and keeps them in step with language
 * changes. SetText reads each label's key through LocalizedString.val, which resolves the current
 * language at call time. It runs on Awake, on every enable, and on each
 * LanguageSelect.languageChangeEvent raised while the object is enabled. On the first activation
 * both Awake and OnEnable run, so the labels are filled twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeTextControl : MonoBehaviour {

    /// <summary>
    /// These references are set in the Inspector, and SetText writes every one of them, so a
    /// missing reference throws and leaves the labels after it unchanged.
    /// </summary>
    public ShadowText SellBtn, UpgradeBtn, TimeStoneBtn, PetBtn,
    ShopBtn;
    public Text BBSText, FaceBook, Twitter, FaceBookGood, GoReview, LeaderBoard,
    RestoreMenu, CloudSave, RestoreCloud, CloudManage,MusicOff,EffectSoundOff,RowBatterMode,
    LanguageSelectText;


    void Awake()
    {
        SetText();
    }

    void OnEnable()
    {
        // Subscribed only while enabled; a language change made while this object is inactive is
        // applied here when it shows again.
        SetText();
        LanguageSelect.languageChangeEvent += SetText;
    }

    void OnDisable()
    {
        // Removing the handler keeps the static event from holding and calling into a disabled or
        // destroyed component.
        LanguageSelect.languageChangeEvent -= SetText;
    }
    void SetText()
    {
        SellBtn.text = LocalizedString.val(LocalizedString.TextKey.SellBtn);
        UpgradeBtn.text = LocalizedString.val(LocalizedString.TextKey.UpgradeBtn);
        TimeStoneBtn.text = LocalizedString.val(LocalizedString.TextKey.TimeStoneBtn);
        PetBtn.text = LocalizedString.val(LocalizedString.TextKey.PetBtn);
        ShopBtn.text = LocalizedString.val(LocalizedString.TextKey.ShopBtn);
        BBSText.text = LocalizedString.val(LocalizedString.TextKey.BBS);
        FaceBook.text = LocalizedString.val(LocalizedString.TextKey.Facebook);
        Twitter.text = LocalizedString.val(LocalizedString.TextKey.Twitter);
        FaceBookGood.text = LocalizedString.val(LocalizedString.TextKey.PageGood);
        GoReview.text = LocalizedString.val(LocalizedString.TextKey.GoReview);
        LeaderBoard.text = LocalizedString.val(LocalizedString.TextKey.LeaderBoard);
        RestoreMenu.text = LocalizedString.val(LocalizedString.TextKey.RestoreMenu);
        CloudManage.text = LocalizedString.val(LocalizedString.TextKey.CloudMange);
        CloudSave.text = LocalizedString.val(LocalizedString.TextKey.CloudSave);
        RestoreCloud.text = LocalizedString.val(LocalizedString.TextKey.CloudRestore);
        MusicOff.text = LocalizedString.val(LocalizedString.TextKey.MusicOff);
        EffectSoundOff.text = LocalizedString.val(LocalizedString.TextKey.EffectSoundOff);
        RowBatterMode.text = LocalizedString.val(LocalizedString.TextKey.RowBatteryMode);
        LanguageSelectText.text = LocalizedString.val(LocalizedString.TextKey.LangugeSelect);
    }

    
}
