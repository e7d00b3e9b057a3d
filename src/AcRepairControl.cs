/*
 * Runs the accessory repair panel. Here the player rerolls one effect slot of an accessory for
 * fairy stones or time stones, or pays fairy stones to reset the repair counters. SetData stores
 * the accessory and opens the panel, and SetAccessoryData redraws it. ChaneOption charges the
 * price after an internet check and hands off to RegenerateOption, which rerolls the slot, saves
 * and redraws. The static price properties read the accessory through the static current instance,
 * so a panel must exist with an accessory loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class AcRepairControl : MonoBehaviour
{
    [HideInInspector]
    public ACData accessoryData;

    public Text CloseBtnText;
    public Image[] GradeImages;
    public Text AccessroyName;
    public Image AccessoryImg;
    public Color[] GradeTextColor;
    /// <summary>
    /// Colour for the effect lines, picked in SetAccessoryData from the grade: GradeTextColor[1]
    /// below grade 3, GradeTextColor[4] from grade 3 up.
    /// </summary>
    Color OptionTextColor;
    public static AcRepairControl current;
    public AcRepairCell[] Cells;

    public Transform RepairExplainObject;
    public Text RepairExplainText;

    public GameObject RepairResetObject;
    public Text RepairResetText;
    public Text RepairResetAmountText;


    /// <summary>
    /// Busy flag that makes ChaneOption ignore clicks while a reroll is pending; ChaneOption passes
    /// NowRepairSetFalse as the internet-failure and popup callback, and RegenerateOption calls it
    /// after the reroll.
    /// </summary>
    bool NowRepair;
    /// <summary>
    /// Grade copied at the start of ChangeAccessoryOption so CheckCurrentEffect knows how many
    /// slots to compare.
    /// </summary>
    int accLv;

    [HideInInspector]
    public ACData tempACData;

    /// <summary>
    /// Time-stone price of one reroll: 200 divided, as integers, by MaxGrade + 1 - lv, then doubled
    /// once per earlier time-stone repair. With a divisor of 3 and two repairs, 200 / 3 = 66 and 66
    /// * 4 = 264; a higher grade gives a smaller divisor and a higher price.
    /// </summary>
    public static int RepairAmountTimestone
    {
        get 
        {
            int changedCount = current.accessoryData.repairCount;
            int multiplier = 1;
            for (var i=0;i<changedCount;i++)
            {
                multiplier *= 2;
            }
            int reductionCount = AccessoryData.MaxGrade + 1 - current.accessoryData.lv;
            int amount = 200 / reductionCount;
            return amount * multiplier;
        }
    }
    /// <summary>
    /// Same formula from a base of 100, doubled per repairFairyCount, so each currency keeps its
    /// own doubling counter.
    /// </summary>
    public static int RepairAmountFairyStone
    {
        get
        {
            int changedCount = current.accessoryData.repairFairyCount;
            int multiplier = 1;
            for (var i = 0; i < changedCount; i++)
            {
                multiplier *= 2;
            }
            int reductionCount = AccessoryData.MaxGrade + 1 - current.accessoryData.lv;
            int amount = 100 / reductionCount;
            return amount * multiplier;
        }
    }

    /// <summary>
    /// Reset price: 500 over the same divisor, doubled per earlier reset; with a divisor of 2 and
    /// one earlier reset it is 250 * 2 = 500.
    /// </summary>
    public static int RepairResetAmountFairystone
    {
        get
        {
            int doCount = current.accessoryData.repairResetCount;
            int multiplier = 1;
            for (var i = 0; i < doCount; i++)
            {
                multiplier *= 2;
            }
            int reductionCount = AccessoryData.MaxGrade + 1 - current.accessoryData.lv;
            int amount = 500 / reductionCount;
            return amount * multiplier;
        }
    }


    void Awake()
    {
        current = this;
    }
    void Start()
    {
        DOTween.Init();
        SetText();
    }

    void OnEnable()
    {
        SetText();
        // Labels follow a language switch only while the panel is enabled; the SetText call above
        // also catches a switch made while it was hidden.
        LanguageSelect.languageChangeEvent += SetText;
    }

    void OnDisable()
    {
        LanguageSelect.languageChangeEvent -= SetText;
    }

    void SetText()
    {
        CloseBtnText.text = LocalizedString.val(LocalizedString.TextKey.Close);

        RepairExplainText.text = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.repairtExplain);
    }

    /// <summary>
    /// Redraws the panel from accessoryData: name, sprite and tint, one grade image and one effect
    /// cell per grade level, then either the reset block or the explanation text.
    /// </summary>
    void SetAccessoryData()
    {
        string accessoryName = accessoryData.name;
        AccessroyName.text = accessoryName;
        Sprite acSprite = AccessoryControl.current.AcSprites[accessoryData.acType];
        AccessoryImg.sprite = acSprite;

        AccessoryImg.color = AccessoryControl.current.AcColorType[accessoryData.colorType];

        int accessoryGrade = accessoryData.lv;
        // Grade 1 maps to GradeTextColor[0], so lv must be at least 1 and the array needs an entry
        // per grade.
        AccessroyName.color = GradeTextColor[(accessoryGrade - 1)];
        if (accessoryGrade < 3)
        {
            OptionTextColor = GradeTextColor[1];
        }
        else
        {
            OptionTextColor = GradeTextColor[4];
        }

        // All cells are hidden first, so cells above the current grade stay off when a lower-grade
        // accessory is shown.
        for (int i=0;i<Cells.Length;i++)
        {
            var cell = Cells[i];
            cell.gameObject.SetActive(false);
        }
        // Slot i shows effectName(i + 1); a slot whose text comes out empty keeps its cell hidden.
        // Cells and GradeImages need at least lv entries.
        for (int i=0;i<accessoryGrade;i++)
        {
            GradeImages[i].gameObject.SetActive(true);
            var cell = Cells[i];
            string effText = string.Empty;
            if (i == 0)
            {
                effText = Effect(accessoryData.effectName1, accessoryData.effectVal1);
            }
            if (i == 1)
            {
                effText = Effect(accessoryData.effectName2, accessoryData.effectVal2);
            }
            if (i == 2)
            {
                effText = Effect(accessoryData.effectName3, accessoryData.effectVal3);
            }
            if (i == 3)
            {
                effText = Effect(accessoryData.effectName4, accessoryData.effectVal4);
            }
            if (i == 4)
            {
                effText = Effect(accessoryData.effectName5, accessoryData.effectVal5);
            }
            Debug.Log("Effect : " + effText);
            if (!string.IsNullOrEmpty(effText))
            {
                cell.gameObject.SetActive(true);
                cell.SetCell(effText, OptionTextColor,i);
            }
            else
            {
                cell.gameObject.SetActive(false);
            }
            
        }
        for (int i = accessoryGrade;i<GradeImages.Length;i++)
        {
            GradeImages[i].gameObject.SetActive(false);
        }

        // Only the time-stone repairCount decides whether the reset block shows; fairy-stone
        // repairs alone leave the explanation text up.
        int changedCount = accessoryData.repairCount;
        if (changedCount > 0)
        {
            RepairResetObject.SetActive(true);
            RepairExplainText.gameObject.SetActive(false);
            string text = string.Format(AccessoryText.GetText(AccessoryText.AccessoryTextEnum.repairCount), changedCount);

            RepairResetText.text = text;
            RepairResetAmountText.text = RepairResetAmountFairystone.ToString();
        }
        else
        {
            RepairResetObject.SetActive(false);
            RepairExplainText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Builds one slot's line from its localized template: fairygold and allpetSkill use the
    /// template as is, petSkill fills in the pet name from accessoryData.petSort and the value, and
    /// any other effect fills in only the value.
    /// </summary>
    string Effect(string effectString, int val)
    {
        Debug.Log(effectString + " : " + val);
        if (effectString == AccessoryData.Ability.fairygold.ToString() || effectString == AccessoryData.Ability.allpetSkill.ToString())
        {
            return AccessoryText.GetText(effectString);
        }
        else if (effectString == AccessoryData.Ability.petSkill.ToString())
        {
            Debug.Log("Pet sort : " + accessoryData.petSort);
            string petName = PetText.GetPetName(accessoryData.petSort);
            return string.Format(AccessoryText.GetText(effectString), petName, val);
        }
        else
        {
            return string.Format(AccessoryText.GetText(effectString), val);
        }
    }

    /// <summary>
    /// Opens the panel with a 0.3 s scale tween; later rerolls write straight into this
    /// accessoryData.
    /// </summary>
    public void SetData(ACData data)
    {
        RepairExplainObject.gameObject.SetActive(true);
        RepairExplainObject.DOScale(1f, 0.3f).SetEase(Ease.OutQuint);
        accessoryData = data;
        SetAccessoryData();
    }
    public void CloseBtn()
    {
        // The panel is deactivated only when the shrink tween completes, so it stays visible while
        // it shrinks.
        RepairExplainObject.DOScale(0f, 0.3f).SetEase(Ease.OutQuint).OnComplete(() =>
        {
            RepairExplainObject.gameObject.SetActive(false);
        });
    }

    void NowRepairSetFalse()
    {
        NowRepair = false;
    }

    /// <summary>
    /// Rerolls slot selected (0 to 4), paid in fairy stones when isFairy and in time stones
    /// otherwise. The price is read once, before the internet check, and that same value is
    /// deducted in the success callback. A failed check or too little currency therefore charges
    /// nothing.
    /// </summary>
    public void ChaneOption(int selected,bool isFairy)
    {
        if (!NowRepair)
        {
            NowRepair = true;
            if (isFairy)
            {
                int amount = ItemData.CurrentFairyStone;
                int RepairAmount = RepairAmountFairyStone;
                if (amount >= RepairAmount)
                {
                    CheckWebConnection.current.CheckInternet(() => {
                        ItemData.ReduceFairyStone(RepairAmount);
                        RegenerateOption(selected, isFairy);
                    },NowRepairSetFalse);
                }
                else
                {
                    PopUpControl.Show(string.Empty, LocalizedString.val(LocalizedString.TextKey.NotEnoughFairyStone), LocalizedString.val(LocalizedString.TextKey.OK),NowRepairSetFalse);
                }
            }
            else
            {
                int amount = ItemData.TimeStoneAmount;
                int RepairAmount = RepairAmountTimestone;
                if (amount >= RepairAmount)
                {
                    CheckWebConnection.current.CheckInternet(() => {
                        ItemData.ReduceTimeStone(RepairAmount);
                        RegenerateOption(selected, isFairy);
                    },NowRepairSetFalse);
                }
                else
                {
                    PopUpControl.Show(string.Empty, LocalizedString.val(LocalizedString.TextKey.NotEnoughTimeStone), LocalizedString.val(LocalizedString.TextKey.OK), NowRepairSetFalse);
                }
            }
        }
        
    }

    /// <summary>
    /// NowRepair is cleared as soon as ChangeAccessoryOption returns, whether or not its save
    /// callback has run yet.
    /// </summary>
    void RegenerateOption(int selected,bool isFairy)
    {
        ChangeAccessoryOption(selected, isFairy);
        NowRepairSetFalse();
        CheckWebConnection.current.CheckFileAndBackUpFile();
    }

    /// <summary>
    /// Replaces one slot with a random effect from the pool for the accessory's grade. It then
    /// raises the repair counter of the currency used, which doubles that currency's next price,
    /// and saves.
    /// </summary>
    void ChangeAccessoryOption(int selectedOption, bool isFairy)
    {
        accLv = accessoryData.lv;

        // acSort is only logged; it does not affect the result.
        int acSort = Random.Range(0, 2);
        Debug.Log("acSort : " + acSort);
        string currentEffectName = string.Empty;
        switch (selectedOption)
        {
            case 0: currentEffectName = accessoryData.effectName1; break;
            case 1: currentEffectName = accessoryData.effectName2; break;
            case 2: currentEffectName = accessoryData.effectName3; break;
            case 3: currentEffectName = accessoryData.effectName4; break;
            case 4: currentEffectName = accessoryData.effectName5; break;
        }
        List<AcsrInfo> dataList = AccessoryData.getAccessoryData(accessoryData.lv);
        int dataCount = dataList.Count;
        int randAc = Random.Range(0, dataCount);
        // Draws again until CheckCurrentEffect accepts; with a pool of 8 and 3 effects already on
        // the accessory, each draw succeeds 5 times in 8. The pool needs at least one effect not
        // on the accessory.
        while (!CheckCurrentEffect(randAc, currentEffectName))
        {
            randAc = Random.Range(0, dataCount);
        }
        AcsrInfo info = dataList[randAc];
        if (selectedOption == 0)
        {
            accessoryData.effectName1 = info.name;
            // Unity's integer Random.Range excludes its upper bound, so the + 1 makes effectMax
            // reachable: min 5, max 10 yields 5 to 10.
            accessoryData.effectVal1 = Random.Range(info.effectMin, (info.effectMax + 1));
            Debug.Log("Effect1 : " + accessoryData.effectVal1);
        }
        if (selectedOption == 1)
        {
            accessoryData.effectName2 = info.name;
            accessoryData.effectVal2 = Random.Range(info.effectMin, (info.effectMax + 1));
            Debug.Log("Effect2 : " + accessoryData.effectVal2);
        }
        if (selectedOption == 2)
        {
            accessoryData.effectName3 = info.name;
            accessoryData.effectVal3 = Random.Range(info.effectMin, (info.effectMax + 1));
            Debug.Log("Effect3 : " + accessoryData.effectVal3);
        }
        if (selectedOption == 3)
        {
            accessoryData.effectName4 = info.name;
            accessoryData.effectVal4 = Random.Range(info.effectMin, (info.effectMax + 1));
            Debug.Log("Effect4 : " + accessoryData.effectVal4);
        }
        if (selectedOption == 4)
        {
            accessoryData.effectName5 = info.name;
            accessoryData.effectVal5 = Random.Range(info.effectMin, (info.effectMax + 1));
            Debug.Log("Effect5 : " + accessoryData.effectVal5);
        }

        // A pet skill gets a pet drawn from 1 to totalPetCount - 1; any other effect leaves
        // petSort as it was.
        if (info.name == AccessoryData.Ability.petSkill.ToString())
        {
            int petRandom = PetData.totalPetCount;
            int randPet = Random.Range(1, petRandom);
            PetData.PetSort randPetSort = (PetData.PetSort)randPet;
            accessoryData.petSort = randPetSort;
        }
        if (isFairy)
        {
            accessoryData.repairFairyCount++;
        }
        else
        {
            accessoryData.repairCount++;
        }
        

        // The equipped effects and the panel are refreshed only in the save callback, after the
        // new values are stored.
        AccessorySaveData.ChangeAccessoryEffect(accessoryData,()=> {
            if (accessoryData.equiped)
            {
                AccessoryManager.current.SetEquipedAccessoryEffect();
            }
            SetAccessoryData();
            
        });
    }

    /// <summary>
    /// Accepts pool index rand only if its effect differs from the one being replaced and from
    /// every effect in the first accLv slots, so a reroll never duplicates an effect already on the
    /// accessory.
    /// </summary>
    bool CheckCurrentEffect(int rand, string selectedEffectName)
    {
        List<AcsrInfo> dataList = AccessoryData.getAccessoryData(accessoryData.lv);
        AcsrInfo info = dataList[rand];
        string effect = info.name;
        
        if (effect == selectedEffectName)
        {
            return false;
        }
        for (int i=0;i<accLv ;i++)
        {
            if (i == 0 && effect == accessoryData.effectName1)
            {
                return false;
            }
            if (i == 1 && effect == accessoryData.effectName2)
            {
                return false;
            }
            if (i == 2 && effect == accessoryData.effectName3)
            {
                return false;
            }
            if (i == 3 && effect == accessoryData.effectName4)
            {
                return false;
            }
            if (i == 4 && effect == accessoryData.effectName5)
            {
                return false;
            }
            Debug.Log(info.name + " : " + selectedEffectName);
        }
        return true;
    }

    /// <summary>
    /// Shows the reset price in a confirmation popup. The last callback checks the fairy-stone
    /// balance, then after an internet check deducts the price, zeroes both repair counters and
    /// bumps repairResetCount before saving and redrawing.
    /// </summary>
    public void RepairResetBtnClicked()
    {
        string amountText = string.Format(AccessoryText.GetText(AccessoryText.AccessoryTextEnum.repairReset), RepairResetAmountFairystone);
        PopUpControl.Show(string.Empty, amountText, LocalizedString.val(LocalizedString.TextKey.No),LocalizedString.val(LocalizedString.TextKey.Yes), null,()=> {
            int amount = ItemData.CurrentFairyStone;
            // The price is read for both the check and the deduction before repairResetCount is
            // incremented, so both match the amount shown.
            if (amount >= RepairResetAmountFairystone)
            {
                CheckWebConnection.current.CheckInternet(()=> {
                    ItemData.ReduceFairyStone(RepairResetAmountFairystone);
                    accessoryData.repairCount = 0;
                    accessoryData.repairFairyCount = 0;
                    accessoryData.repairResetCount++;
                    AccessorySaveData.RepairCountReset(accessoryData, () =>
                    {
                        SetAccessoryData();
                    });
                },null);

            }
            else
            {
                PopUpControl.Show(string.Empty, LocalizedString.val(LocalizedString.TextKey.NotEnoughFairyStone), LocalizedString.val(LocalizedString.TextKey.OK), null);
            }
        });
    }




}
