/*
 * Drives the accessory detail panel. ShowExplainPanel stores the ACData and whether the item was
 * just obtained, scales the panel in and fills it through SetAccessoryData; the button handlers
 * then act on that stored data. The equip button changes meaning with the merge state in
 * AccessoryMergeControl.current: it equips or unequips, picks the item for a merge, or only closes
 * for a new item. Selling, unequipping and toggling lock or favorite go through AccessorySaveData,
 * whose callbacks refresh the list, the equip buttons and the effects. Other components reach the
 * instance through current, which is set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AccessoryExplain : MonoBehaviour {

    public Image AccessoryImg;
    /// <summary>
    /// The name color is read at level minus one. Index 1 is the effect text color below level 3,
    /// and index 4 is used from level 3 up.
    /// </summary>
    public Color[] GradeTextColor;

    /// <summary>
    /// Holds one star per level: the first lv stars are shown and the rest hidden, so lv must not
    /// exceed the array's length.
    /// </summary>
    public Image[] GradeImages;
    public Text Name;
    public Text Explain;

    public Transform ExplainPanel;

    /// <summary>
    /// Set in Awake to the instance that woke last; the static property and other panels reach this
    /// panel through it.
    /// </summary>
    public static AccessoryExplain current;

    public ACData accessoryData;

    public Text EquipedBtnText;
    public Text CloseBtnText;
    public Text SellBtnText;

    public AccessoryListViewControl listView;
    public Image EquipBtnImg;

    public Color CanEquipedColor;
    public Color EqupedColor;
    public Color WaitColor;
    public Text EquipBtnText;

    public GameObject SellBtn;

    public GameObject RepairBtn;
    public Text RepairBtnText;

    public AC_SellLockBtn sellLockBtn;
    public AC_FavoriteBtn favoriteBtn;

    /// <summary>
    /// True when the panel was opened for a just-obtained item; SetAccessoryData then hides sell
    /// and repair and turns the equip button into OK, which EquipBtnClicked treats as close.
    /// </summary>
    private bool isNewAccessory = false;
    /// <summary>
    /// Favorite value at the time the data was loaded; FavoriteBtnClicked compares the new value
    /// against it to decide whether the list needs reloading on close.
    /// </summary>
    private bool FavoriteOrigin = false;
    /// <summary>
    /// Set by a favorite toggle, read by CloseBtn, and cleared each time SetAccessoryData runs.
    /// </summary>
    bool needReloadAccessories = false;

    public delegate void HeroStatusChangeDelegate();
    /// <summary>
    /// Raised by ResetEquipList, after the list and effects calls, once an equip or unequip has
    /// been saved.
    /// </summary>
    public static event HeroStatusChangeDelegate accessoryEquipChangeEvent;

    /// <summary>
    /// Reads through current, so it needs a panel that has run Awake and holds data.
    /// </summary>
    public static int currentMergeAccessoryLv
    {
        get { return AccessoryExplain.current.accessoryData.lv; }
    }

    private void Awake()
    {
        current = this;
    }

    void Start () {
        DOTween.Init();
        LanguageChange();
        // Removed in OnDestroy, so a destroyed panel receives no language change calls.
        LanguageSelect.languageChangeEvent += LanguageChange;
	}

    void OnDestroy()
    {
        LanguageSelect.languageChangeEvent -= LanguageChange;
    }


    void LanguageChange()
    {
        CloseBtnText.text = LocalizedString.val(LocalizedString.TextKey.Close);
        SellBtnText.text = LocalizedString.val(LocalizedString.TextKey.SellBtn);
        RepairBtnText.text = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.repair);
    }

 

    /// <summary>
    /// The panel is activated before the scale tween starts, and its contents are filled in the
    /// same call while it grows to scale 1 over 0.3 s.
    /// </summary>
    public void ShowExplainPanel(ACData data, bool isNew)
    {
        isNewAccessory = isNew;
        accessoryData = data;
        ExplainPanel.gameObject.SetActive(true);
        ExplainPanel.DOScale(1, 0.3f).SetEase(Ease.OutCubic);
        SetAccessoryData();
    }

    /// <summary>
    /// The panel is deactivated only when the shrink tween completes, but the list reload runs at
    /// once, before the tween ends.
    /// </summary>
    public void CloseBtn()
    {
        ExplainPanel.DOScale(0, 0.2f).SetEase(Ease.OutCubic).OnComplete(ExplainPanelClosed);
       
        if(needReloadAccessories)
        {
            AccessoryListViewControl.current.SetCell();
        }
    }

    void ExplainPanelClosed()
    {
        ExplainPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds every widget from accessoryData, and later blocks override earlier ones. The equip
    /// state sets the button first, then the merge state overrides sell, repair and the equip
    /// label, and a new item overrides all of these with an OK button. It ends by resetting the
    /// favorite baseline and the reload flag.
    /// </summary>
    void SetAccessoryData()
    {
        string name = accessoryData.name;
        Name.text = name;

        Sprite acSprite = AccessoryControl.current.AcSprites[accessoryData.acType];
        AccessoryImg.sprite = acSprite;
        AccessoryImg.color = AccessoryControl.current.AcColorType[accessoryData.colorType];

        int level = accessoryData.lv;
        // Level is a 1-based index here, so lv must be at least 1; level 3 picks
        // GradeTextColor[2].
        Name.color = GradeTextColor[level - 1];

        if (level < 3)
        {
            Explain.color = GradeTextColor[1];
        }
        else
        {
            Explain.color = GradeTextColor[4];
        }

        string effectString = string.Empty;

        // Adds one star and one effect line per level. Level 3 shows stars 0 to 2 and effects 1 to
        // 3, each followed by a newline; only the fifth effect has no trailing newline.
        for (int i = 0; i < level; i++)
        {
            GradeImages[i].gameObject.SetActive(true);

            if(i == 0)
            {
                Debug.Log("Effect 1 : " + accessoryData.effectVal1);
                effectString = effectString + Effect(accessoryData.effectName1, accessoryData.effectVal1) + "\n";
            }
            if (i == 1)
            {
                Debug.Log("Effect 2 : " + accessoryData.effectVal2);
                effectString = effectString + Effect(accessoryData.effectName2, accessoryData.effectVal2) + "\n";
            }
            if(i == 2)
            {
                effectString = effectString + Effect(accessoryData.effectName3, accessoryData.effectVal3) + "\n";
            }
            if (i == 3)
            {
                effectString = effectString + Effect(accessoryData.effectName4, accessoryData.effectVal4) + "\n";
            }
            if (i == 4)
            {
                effectString = effectString + Effect(accessoryData.effectName5, accessoryData.effectVal5);
            }
        }

        // Hides stars left over from a previously shown item of higher level.
        for (int i = level; i < GradeImages.Length; i++)
        {
            GradeImages[i].gameObject.SetActive(false);
        }

        Explain.text = effectString;


        // When every equip slot is full the button is tinted WaitColor; the label is the same in
        // both branches.
        if(AccessorySaveData.FullEquiped())
        {
            EquipBtnImg.color = WaitColor;
            EquipBtnText.text = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.equip);
        }
        else
        {
            EquipBtnImg.color = CanEquipedColor;
            EquipBtnText.text = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.equip);
        }


        // An equipped item gets the equipped label in EqupedColor and hides sell and repair.
        if(accessoryData.equiped)
        {
            Debug.Log("Accessory equiped");
            EquipBtnImg.color = EqupedColor;
            EquipBtnText.text = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.equiped);
            SellBtn.SetActive(false);
            RepairBtn.SetActive(false);
        }
        else
        {
            Debug.Log("Accessory Unequiped");
            SellBtn.SetActive(true);
            RepairBtn.SetActive(true);

        }

        // Sell and repair appear only while no merge is under way and only for unequipped items;
        // this overrides the block above.
        if(AccessoryMergeControl.current.process == AccessoryMergeControl.MergeProcess.no)
        {
            if(!accessoryData.equiped)
            {
                SellBtn.SetActive(true);
                RepairBtn.SetActive(true);
            }
        }
        else
        {
            SellBtn.SetActive(false);
            RepairBtn.SetActive(false);

        }

        // During a merge, an unequipped item's button becomes the merge action. It shows
        // CanEquipedColor while items are still being picked and WaitColor once all merge items
        // are selected.
        if(accessoryData.lv<= AccessoryData.MaxGrade)
        {
            if (AccessoryMergeControl.current.process == AccessoryMergeControl.MergeProcess.mergeStart)
            {
                if (!accessoryData.equiped)
                {
                    EquipBtnImg.color = CanEquipedColor;
                    EquipBtnText.text = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.mergeGo);
                }
            }
            else if (AccessoryMergeControl.current.process == AccessoryMergeControl.MergeProcess.allMergeItemSelected)
            {
                if (!accessoryData.equiped)
                {
                    EquipBtnImg.color = WaitColor;
                    EquipBtnText.text = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.mergeGo);
                }
            }
        }
       


        // Checked last, so a newly obtained item always shows OK and hides sell and repair,
        // whatever its equip or merge state.
        if (isNewAccessory)
        {
            SellBtn.SetActive(false);
            RepairBtn.SetActive(false);
            EquipBtnImg.color = CanEquipedColor;
            EquipBtnText.text = LocalizedString.val(LocalizedString.TextKey.OK);
        }


        sellLockBtn.SetLocked(accessoryData.sellLocked);
        favoriteBtn.SetBtn(accessoryData.favorite);

        FavoriteOrigin = accessoryData.favorite;
        needReloadAccessories = false;
    }

    /// <summary>
    /// Builds one effect line from localized text. fairygold and allpetSkill return the text
    /// unformatted. petSkill passes the pet name and the value as format arguments 0 and 1, and
    /// every other effect passes only the value as argument 0.
    /// </summary>
    string Effect(string effectString, int val)
    {
        Debug.Log(effectString + " : " +  val);

        if (effectString == AccessoryData.Ability.fairygold.ToString() || effectString == AccessoryData.Ability.allpetSkill.ToString())
        {
            return AccessoryText.GetText(effectString);
        }
        else if(effectString == AccessoryData.Ability.petSkill.ToString())
        {
            Debug.Log("Pet sort : " + accessoryData.petSort);
            string petname =  PetText.GetPetName(accessoryData.petSort);
            return string.Format(AccessoryText.GetText(effectString), petname, val);
        }
        else
        {
            return string.Format(AccessoryText.GetText(effectString), val);
        }

    }

    public void SellBtnClicked()
    {
        // A sell-locked item only gets a toast and nothing else happens.
        if (accessoryData.sellLocked)
        {
            PopUpControl.ShowToastMessage(AccessoryText.GetText(AccessoryText.AccessoryTextEnum.sellLocked));
            return;
        }

        //시간석 추가.
        if ( AccessoryMergeControl.current.process ==  AccessoryMergeControl.MergeProcess.no && !accessoryData.equiped)
        {
            // Time-stone payout by level is 5, 25, 100, 700 and 3000 for levels 1 to 5, and any
            // other level keeps 10; a level 4 item pays 700.
            int amount = 10;

            if (accessoryData.lv == 1)
                amount = 5;
            if (accessoryData.lv == 2)
                amount = 25;
            if (accessoryData.lv == 3)
                amount = 100;
            if (accessoryData.lv == 4)
                amount = 700;
            if (accessoryData.lv == 5)
                amount = 3000;


            string message = string.Format(AccessoryText.GetText(AccessoryText.AccessoryTextEnum.sellAccessory), amount);
            PopUpControl.Show(string.Empty, message, LocalizedString.val(LocalizedString.TextKey.No), LocalizedString.val(LocalizedString.TextKey.Yes), null, () =>
            {
                // The stones are added and the list and counters refreshed only inside
                // DeleteData's completion callback.
                accessoryData.tempDelete = true;
               AccessorySaveData.DeleteData(accessoryData, () =>
               {
                   listView.SetCell();
                   CloseBtn();
                   ItemData.AddTimeStone(amount);
                   AccessoryViewController.current.SetAmountText();
               });

            });
           
        }
        
    }


    /// <summary>
    /// Branches on the merge state. In mergeStart an unlocked, unequipped item is picked for the
    /// merge. In allMergeItemSelected only unequipping does anything. Otherwise the item is
    /// equipped or unequipped, or a new item just closes the panel.
    /// </summary>
    public void EquipBtnClicked()
    {

        if (AccessoryMergeControl.current.process ==  AccessoryMergeControl.MergeProcess.mergeStart)
        {
            if (accessoryData.sellLocked)
            {
                PopUpControl.ShowToastMessage(AccessoryText.GetText(AccessoryText.AccessoryTextEnum.sellLocked));
                return;
            }

            if (!accessoryData.equiped)
            {
                // Once the merge slots are full, further picks get the fullAccessory popup.
                if (!AccessorySaveData.MegeItemFull)
                {
                    if (accessoryData.lv <= AccessoryData.MaxGrade)
                    {
                        // The first pick fixes the merge level in currentSelectedAccessoryLv, and
                        // later picks must match it: after a level 2 first pick, a level 3 item
                        // gets the confrimLv popup.
                        if (AccessoryMergeControl.current.currentSelectedAccessoryLv == 0)
                        {
                            AccessoryMergeControl.current.currentSelectedAccessoryLv = accessoryData.lv;
                            // merged is saved and both the merge cells and the list are redrawn,
                            // so the cell shows MergedColor.
                            accessoryData.merged = true;

                            AccessorySaveData.ChangeAccessoryData(accessoryData);
                            AccessoryMergeControl.current.MergeCellSet();
                            AccessoryListViewControl.current.SetCell();
                            CloseBtn();
                        }
                        else if (AccessoryMergeControl.current.currentSelectedAccessoryLv == accessoryData.lv)
                        {
                            accessoryData.merged = true;

                            AccessorySaveData.ChangeAccessoryData(accessoryData);
                            AccessoryMergeControl.current.MergeCellSet();
                            AccessoryListViewControl.current.SetCell();
                            CloseBtn();
                        }
                        else
                        {
                            PopUpControl.Show(string.Empty, AccessoryText.GetText(AccessoryText.AccessoryTextEnum.confrimLv), LocalizedString.val(LocalizedString.TextKey.OK), () =>
                            {
                                CloseBtn();
                            });
                        }
                    }

                }
                else
                {
                    PopUpControl.Show(string.Empty, AccessoryText.GetText(AccessoryText.AccessoryTextEnum.fullAccessory), LocalizedString.val(LocalizedString.TextKey.OK), () =>
                    {
                        CloseBtn();

                    });
                }
            }
            else
            {
                UnEquip();
            }
        }
        else if (AccessoryMergeControl.current.process == AccessoryMergeControl.MergeProcess.allMergeItemSelected)
        {
            if (!accessoryData.equiped)
            {
               
            }
            else
            {
                UnEquip();
            }
        }
        else
        {
            if (!isNewAccessory)
            {

                if (accessoryData.equiped)
                {
                    UnEquip();
                }
                else
                {
                    if (!AccessorySaveData.FullEquiped())
                    {
                        // The item joins the set currently selected in AccessorySaveData.
                        // SetEquiped gets two callbacks: one refreshes the equip buttons, the
                        // other the list, the effects and the change event.
                        int setNumber = AccessorySaveData.currentSelectedAc_set;
                        accessoryData.equipSet = setNumber;
                        accessoryData.equiped = true;
                        AccessorySaveData.SetEquiped(accessoryData,()=> 
                        {
                            ResetEquipBtns();
                        },
                        ()=> 
                        {
                            ResetEquipList();
                        });

                        // CloseBtn runs right after the SetEquiped call, not inside its callbacks.
                        CloseBtn();
                    }
                }
            }
            else
            {
                CloseBtn();
            }
        }
    }

    /// <summary>
    /// An item with a MiniManager pet effect or an allpetSkill effect is checked against bag
    /// capacity before it is unequipped. The max capacity is recomputed without this item's effect,
    /// and the unequip proceeds only if that max still exceeds the current load by more than 10.
    /// </summary>
    void UnEquip()
    {
        if (accessoryData.petSort == PetData.PetSort.MiniManager 
       || accessoryData.effectName1 == AccessoryData.Ability.allpetSkill.ToString() || accessoryData.effectName2 == AccessoryData.Ability.allpetSkill.ToString() || accessoryData.effectName3 == AccessoryData.Ability.allpetSkill.ToString()
        || accessoryData.effectName4 == AccessoryData.Ability.allpetSkill.ToString() || accessoryData.effectName5 == AccessoryData.Ability.allpetSkill.ToString())
        {
            int minimanPetAmount = 0;

            // When several effect slots are petSkill, the last one found sets the amount.
            if (accessoryData.petSort == PetData.PetSort.MiniManager)
            {

                if (accessoryData.effectName1 == AccessoryData.Ability.petSkill.ToString())
                {
                    minimanPetAmount = accessoryData.effectVal1;
                }

                if (accessoryData.effectName2 == AccessoryData.Ability.petSkill.ToString())
                {
                    minimanPetAmount = accessoryData.effectVal2;
                }

                if (accessoryData.effectName3 == AccessoryData.Ability.petSkill.ToString())
                {
                    minimanPetAmount = accessoryData.effectVal3;
                }

                if (accessoryData.effectName4 == AccessoryData.Ability.petSkill.ToString())
                {
                    minimanPetAmount = accessoryData.effectVal4;
                }

                if (accessoryData.effectName5 == AccessoryData.Ability.petSkill.ToString())
                {
                    minimanPetAmount = accessoryData.effectVal5;
                }
            }
           

            if (accessoryData.effectName1 == AccessoryData.Ability.allpetSkill.ToString() || accessoryData.effectName2 == AccessoryData.Ability.allpetSkill.ToString() || accessoryData.effectName3 == AccessoryData.Ability.allpetSkill.ToString()
         || accessoryData.effectName4 == AccessoryData.Ability.allpetSkill.ToString() || accessoryData.effectName5 == AccessoryData.Ability.allpetSkill.ToString())
            {
                // An allpetSkill effect adds 1 to the amount removed from the MiniManager effect.
                minimanPetAmount += 1;
            }


            int originMaxAmount = ItemData.BagOriginMaxCapacity;
            int currentAmount = ItemData.BagCurrentCapacity;



            // The max is only scaled when a MiniManager pet is equipped; otherwise the base max is
            // compared unchanged.
            if (PetData.CheckEquipedPet(PetData.PetSort.MiniManager))
            {
                originMaxAmount = (int)(originMaxAmount * PetData.RemoveCurrentAcPetEffectPercent(PetData.PetSort.MiniManager, minimanPetAmount));
            }

            // Example: a reduced max of 120 against a load of 100 passes, since 120 > 110; a load
            // of 110 fails and shows the warning popup.
            if ( originMaxAmount > currentAmount + 10)
            {
                accessoryData.equiped = false;
                AccessorySaveData.UnEquiped(accessoryData, () =>
                {
                    ResetEquipBtns();
                },
                () =>
                {
                    ResetEquipList();
                });
                CloseBtn();
            }
			else
			{
				PopUpControl.Show(string.Empty, PetText.GetPetText(PetText.petTextSort.MinimangerWarrning), LocalizedString.val(LocalizedString.TextKey.OK), () =>
				{
					CloseBtn();
				});

			}
           
            
        }
		else
		{
			// Items without those pet effects are unequipped with no capacity check.
			accessoryData.equiped = false;

			AccessorySaveData.UnEquiped(accessoryData, () =>
		 {
			 ResetEquipBtns();
		 },
				() =>
				 {
					 ResetEquipList();
				 });
			CloseBtn();
		}
    }

    void ResetEquipBtns()
    {
        AccessoryEquipControl.current.SetEquipBtns();
    }

    /// <summary>
    /// Redraws the list and calls SetEquipedAccessoryEffect, then raises accessoryEquipChangeEvent
    /// if it has subscribers.
    /// </summary>
    void ResetEquipList()
    {
        AccessoryListViewControl.current.SetCell();
        AccessoryManager.current.SetEquipedAccessoryEffect();
        if (accessoryEquipChangeEvent != null)
        {
            accessoryEquipChangeEvent();
        }
    }


    /// <summary>
    /// Closes this panel and hands the same data to the repair view.
    /// </summary>
    public void GoRepairView()
    {
        CloseBtn();
        AcRepairControl.current.SetData(accessoryData);
       
    }


    /// <summary>
    /// sellLocked is flipped on the data at once, but the button and toast update only in the save
    /// callback. The toast names the new state, so unlocking shows sellUnLocked.
    /// </summary>
    public void SellLockBtnClicked()
    {
        bool Locked = accessoryData.sellLocked;
        accessoryData.sellLocked = !Locked;
      
      

        AccessorySaveData.SellLockFavoritSet(accessoryData, () =>
        {
            string message = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.sellLocked);
            if (Locked)
                message = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.sellUnLocked);

            PopUpControl.ShowToastMessage(message);
            sellLockBtn.SetLocked(!Locked);
        });

    }

    /// <summary>
    /// The list is marked for reload when the new value differs from the loaded one. The mark stays
    /// set until SetAccessoryData runs again, even if the value is toggled back.
    /// </summary>
    public void FavoriteBtnClicked()
    {
        bool favorite = accessoryData.favorite;
        accessoryData.favorite = !favorite;

        if(FavoriteOrigin != !favorite)
        {
            needReloadAccessories = true;
        }
      

        AccessorySaveData.SellLockFavoritSet(accessoryData, () =>
        {
            string message = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.addFavorite);

            if (favorite)
                message = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.removeFavorite);

            PopUpControl.ShowToastMessage(message);
            favoriteBtn.SetBtn(!favorite);
        });

    }


}
