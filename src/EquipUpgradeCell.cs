/*
 * Builds one upgrade row of the UI, either for the hero's equipment or for the deal skill as
 * chosen by upgradeType, and spends items when its button is pressed. setCell reads the cost row
 * for the current level from CSV-parsed JSON, scales each cost down by an accessory bonus, fills
 * needItems and up to three icon slots, and publishes the list through a static event.
 * CheckItemAmount and ReduceItems compare needItems against owned counts, so setCell must have run
 * before either of them. An equipment upgrade raises newEquipShow and waits for HeroTypeSetting to
 * signal completion, while a deal upgrade raises the level and redraws at once.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class EquipUpgradeCell : MonoBehaviour
{

    public Image Item1Image;
    public Text Item1Amount;
    public Image Item2Image;
    public Text Item2Amount;
    public Image Item3Image;
    public Text Item3Amount;
    public Text CurrentEquipLabel;
    public Text EffectLabel;
    public Text UpgradeBtnLabel;
    public Color ItemReadyColor;
    public Color ItemNotReadyColor;
    public Image UpgradeBtnImg;
    public Image icon;
    /// <summary>
    /// Chooses which data setCell reads and which path UpgradeBtnClicked takes; OnEnable and
    /// OnDisable also read it to decide whether to subscribe to newEquipMake.
    /// </summary>
    public UpTypeWithItem upgradeType;
    /// <summary>
    /// Set by setEquip and setDeal; while it is true, a button press does nothing.
    /// </summary>
    bool maxLevel = false;
    public Animator upgradeAnim;

    /// <summary>
    /// Blocks a second equipment upgrade between its start and UpgradeEnd; the deal path does not
    /// read it.
    /// </summary>
    bool nowUpgrade;

    /// <summary>
    /// Rebuilt by every setCell that finds a cost row. The ready events receive this same list
    /// instance, so a subscriber that keeps it will see it cleared and refilled later.
    /// </summary>
    public List<UpgradeNeedItem> needItems = new List<UpgradeNeedItem>();

    /// <summary>
    /// These events are static, so every cell shares them, and each is raised only after a null
    /// check, so having no subscribers is allowed.
    /// </summary>
    public static event DealItemEvent dealItemsReady;
    public static event DealItemEvent equipItemsReady;
    public static event EquipUpgradeEvent newEquipShow;
    /// <summary>
    /// Raised with true when an equipment upgrade starts and with false in UpgradeEnd; TimeTravel
    /// listens to it and will not open while it is true.
    /// </summary>
    public static event EquipChangeMotion equipChangeEvent;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setCell()
    {
        if (upgradeType == UpTypeWithItem.equip)
        {
            setEquip();
        }
        if (upgradeType == UpTypeWithItem.deal)
        {
            setDeal();
        }
    }

    /// <summary>
    /// Uses the Fire entry of the given equipment's hero sprite set as the row icon.
    /// </summary>
    Sprite iconImage(EquipData.EquipType current)
    {
        Sprite[] spList = EquipData.Instance.getHeroSprites(current);
        return spList[(int)HeroSprite.Fire];
    }

    void setEquip()
    {
		EquipData.EquipType type = EquipData.Instance.getCurrentEquip ();
		// The last equipment kind has no next one. With five kinds, index 4 skips the cost branch
		// and shows the Max Lv view instead.
		int maxcount = Enum.GetNames (typeof(EquipData.EquipType)).Length;
		int nListIndex = (int)type;

		icon.sprite = iconImage (type);
		string equipName = EquipText.EquipName (type);
		string CurrentEquip = string.Format (UpgradeText.GetUpgradeText (UpgradeText.UpgradeTextSort.HeroEquip), equipName);
		CurrentEquipLabel.text = CurrentEquip;

		// The power rate is shown as a truncated whole percent, so 0.25 shows as 25; the critical
		// rate is shown as is.
		int effect = (int)(EquipData.EquipPowerUpRate (type) * 100);
		float CriticalEffect = EquipData.EquipCriticalUpRate (type);
		string UpEffect = string.Format (UpgradeText.GetUpgradeText (UpgradeText.UpgradeTextSort.HeroEquipEffect), effect.ToString (), CriticalEffect.ToString ());
		EffectLabel.text = UpEffect;

		string upLabel = UpgradeText.GetUpgradeText (UpgradeText.UpgradeTextSort.MakeEquip);
		UpgradeBtnLabel.text = upLabel;


		if (nListIndex < maxcount - 1) {
			UpgradeBtnImg.gameObject.SetActive (true);
            // level and listIndex cancel out, so the cost row read is the current equipment index
            // itself, and index 0 reads row 0.
            int level = nListIndex + 1;
            int listIndex = level - 1;
            JSONNode jsonData = CSVParser.EquipUpgradeData;
			if (jsonData is JSONArray) {
				JSONNode upLevel = jsonData [listIndex];
				if (upLevel is JSONArray) {
					// Slots two and three are hidden first and shown again only for entries that
					// exist, so a row with one cost shows a single slot.
					Item2Image.gameObject.SetActive (false);
					Item2Amount.gameObject.SetActive (false);
					Item3Image.gameObject.SetActive (false);
					Item3Amount.gameObject.SetActive (false);
					if (needItems.Count > 0) {
						needItems.Clear ();
					}
					for (int i = 0; i < upLevel.Count; i++) {
						JSONNode dataNode = upLevel [i];
						string sort = dataNode ["key"].Value;
						ItemData.ItemSort itemSKey = ItemData.ParseEnum<ItemData.ItemSort> (sort);
                        // The enum value indexes ItemImages directly, so that array must follow
                        // ItemSort order.
                        Sprite itemSprite = ItemData.Instance.ItemImages[(int)itemSKey];
						int amount = dataNode ["value"].AsInt;
						// The accessory value is a percent cut: 25 turns a cost of 200 into 200 *
						// 0.75 = 150. The cast truncates, so a cost of 7 becomes 5.
						int cardAbility = AccessoryManager.current.AccessoryEffect (AccessoryData.Ability.reduceEquipUpgrade);
						float AcardAbility = 1f - cardAbility * 0.01f;
						amount = (int)(amount * AcardAbility);
						var newUpNeed = new UpgradeNeedItem ();
						newUpNeed.itemType = itemSKey;
						newUpNeed.amount = amount;
						needItems.Add (newUpNeed);
						// Only the first three entries get a visible slot; any further entries
						// still go into needItems and are still checked and spent.
						if (i == 0) {
							Item1Image.gameObject.SetActive (true);
							Item1Amount.gameObject.SetActive (true);
							Item1Image.sprite = itemSprite;
							Item1Amount.text = amount.ToString ();
						} else if (i == 1) {
							Item2Image.gameObject.SetActive (true);
							Item2Amount.gameObject.SetActive (true);
							Item2Image.sprite = itemSprite;
							Item2Amount.text = amount.ToString ();
						} else if (i == 2) {
							Item3Image.gameObject.SetActive (true);
							Item3Amount.gameObject.SetActive (true);
							Item3Image.sprite = itemSprite;
							Item3Amount.text = amount.ToString ();
						}
					}
					// Raised only after a cost row was read; the branches that log a warning skip
					// it.
					if (equipItemsReady != null) {
						equipItemsReady (needItems);
					}
				} else {
					Debug.LogWarning ("EquipData Must Array");
				}
			} else {
				Debug.LogWarning ("EquipData Must Array");
			}
			// Colors the button from the needItems list that was just built.
			SetUpgradeBtn ();
			maxLevel = false;
		} else {
			//다음 업그레이드 필요량 Max Lv입니다
			maxLevel = true;
			upLabel = LocalizedString.val (LocalizedString.TextKey.MaxLv);
			UpgradeBtnLabel.text = upLabel;
			// At max level the button is hidden together with every cost slot.
			UpgradeBtnImg.gameObject.SetActive (false);
			Item1Image.gameObject.SetActive (false);
			Item1Amount.gameObject.SetActive (false);
			Item2Image.gameObject.SetActive (false);
			Item2Amount.gameObject.SetActive (false);
			Item3Image.gameObject.SetActive (false);
			Item3Amount.gameObject.SetActive (false);

		}
    }

    /// <summary>
    /// The deal skill reads the cost row of its current level. Level 0 reads row 0.
    /// </summary>
    void setDeal()
    {

        int maxDealLv = UpgradeData.MaxDealLv;
        int currentDealLv = GameData.currentDealLv;

        string CurrentEquip = string.Format(UpgradeText.GetUpgradeText(UpgradeText.UpgradeTextSort.DealSkill), currentDealLv.ToString());
        CurrentEquipLabel.text = CurrentEquip;

        // The total effect is rate times level as a whole percent: a rate of 0.25 at level 3 shows
        // 75.
        int nowEffect = (int)(UpgradeData.DealRate * 100 * currentDealLv);
        string UpEffect = string.Format(UpgradeText.GetUpgradeText(UpgradeText.UpgradeTextSort.DealEffect), nowEffect.ToString());
        EffectLabel.text = UpEffect;

        // The button label shows what one more level adds, which is the rate alone.
        int upEffect = (int)(UpgradeData.DealRate * 100);
        string upLabel = string.Format(UpgradeText.GetUpgradeText(UpgradeText.UpgradeTextSort.LvUp) + "\n" + UpgradeText.GetUpgradeText(UpgradeText.UpgradeTextSort.DealEffect), upEffect.ToString());
        UpgradeBtnLabel.text = upLabel;
        // Levels run from 0 up to MaxDealLv, and reaching that value switches to the max view.
        if (currentDealLv < maxDealLv)
        {
            UpgradeBtnImg.gameObject.SetActive(true);
            int level = currentDealLv + 1;
            int listIndex = level - 1;
            JSONNode jsonData = CSVParser.DealUpgradeData;
            if (jsonData is JSONArray)
            {
                JSONNode upLevel = jsonData[listIndex];
                if (upLevel is JSONArray)
                {
                    Item2Image.gameObject.SetActive(false);
                    Item2Amount.gameObject.SetActive(false);
                    Item3Image.gameObject.SetActive(false);
                    Item3Amount.gameObject.SetActive(false);
                    if (needItems.Count > 0)
                    {
                        needItems.Clear();
                    }
                    for (int i = 0; i < upLevel.Count; i++)
                    {
                        JSONNode dataNode = upLevel[i];
                        string sort = dataNode["key"].Value;
                        ItemData.ItemSort itemSKey = ItemData.ParseEnum<ItemData.ItemSort>(sort);
                        Sprite itemSprite = ItemData.Instance.ItemImages[(int)itemSKey];
                        int amount = dataNode["value"].AsInt;
                        // This is the same percent cut as for equipment, but it reads the deal
                        // accessory ability.
                        int cardAbility = AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.reduceDealUpgrade);
                        float AcardAbility = 1 - cardAbility * 0.01f;
                        amount = (int)(amount * AcardAbility);
                        var newUpNeed = new UpgradeNeedItem();
                        newUpNeed.itemType = itemSKey;
                        newUpNeed.amount = amount;
                        needItems.Add(newUpNeed);
                        if (i == 0)
                        {
                            Item1Image.gameObject.SetActive(true);
                            Item1Amount.gameObject.SetActive(true);
                            Item1Image.sprite = itemSprite;
                            Item1Amount.text = amount.ToString();
                        }
                        else if (i == 1)
                        {
                            Item2Image.gameObject.SetActive(true);
                            Item2Amount.gameObject.SetActive(true);
                            Item2Image.sprite = itemSprite;
                            Item2Amount.text = amount.ToString();
                        }
                        else if (i == 2)
                        {
                            Item3Image.gameObject.SetActive(true);
                            Item3Amount.gameObject.SetActive(true);
                            Item3Image.sprite = itemSprite;
                            Item3Amount.text = amount.ToString();
                        }
                    }
                    if (dealItemsReady != null)
                    {
                        dealItemsReady(needItems);
                    }
                }
                else
                {
                    Debug.LogWarning("DealData Must Array");
                }
            }
            else
            {
                Debug.LogWarning("DealData Must Array");
            }
            SetUpgradeBtn();
            maxLevel = false;
        }
        else
        {
            //다음 업그레이드 필요량 Max Lv입니다
            maxLevel = true;
            upLabel = LocalizedString.val(LocalizedString.TextKey.MaxLv);
            UpgradeBtnLabel.text = upLabel;
            UpgradeBtnImg.gameObject.SetActive(false);
            Item1Image.gameObject.SetActive(false);
            Item1Amount.gameObject.SetActive(false);
            Item2Image.gameObject.SetActive(false);
            Item2Amount.gameObject.SetActive(false);
            Item3Image.gameObject.SetActive(false);
            Item3Amount.gameObject.SetActive(false);


        }

    }



    void SetUpgradeBtn()
    {

        // Only changes the color; the button stays clickable either way, and UpgradeBtnClicked
        // checks the items again.
        if (CheckItemAmount())
        {
            UpgradeBtnImg.color = ItemReadyColor;
        }
        else
        {
            UpgradeBtnImg.color = ItemNotReadyColor;
        }
    }

    /// <summary>
    /// setCell runs before the subscriptions, so needItems is filled before an ItemAdded event can
    /// recolor the button. The cell also redraws on timeTravel, and only equipment cells listen for
    /// newEquipMake.
    /// </summary>
    void OnEnable()
    {
        setCell();
        ItemData.ItemAdded += addCellItem;
		if (upgradeType == EquipUpgradeCell.UpTypeWithItem.equip) {
			HeroTypeSetting.newEquipMake += UpgradeEnd;
		}
        StageControl.timeTravel += setCell;
    }

    void OnDisable()
    {
        ItemData.ItemAdded -= addCellItem;
		if (upgradeType == EquipUpgradeCell.UpTypeWithItem.equip) {
			HeroTypeSetting.newEquipMake -= UpgradeEnd;
		}
        StageControl.timeTravel -= setCell;
    }

    /// <summary>
    /// The item name is ignored; any added item causes a recheck against the current costs.
    /// </summary>
    void addCellItem(string itemName)
    {
        SetUpgradeBtn();
    }

    /// <summary>
    /// Walks needItems and stops at the first entry whose owned count is below its cost. Returns
    /// true only when every entry is covered, and false for an empty list, so an empty cost row
    /// leaves the button in the not-ready color.
    /// </summary>
    bool CheckItemAmount()
    {
        bool itemReady = false;

        for (int i = 0; i < needItems.Count; i++)
        {
            UpgradeNeedItem Item = needItems[i];
            ItemData.ItemSort sort = Item.itemType;
            int reqAmount = Item.amount;
            int currentAmount = ItemData.Instance.getOwnedItemCount(sort.ToString());
            if (reqAmount > currentAmount)
            {
                itemReady = false;
                break;
            }
            itemReady = true;
        }
        return itemReady;
    }

    /// <summary>
    /// Spends each entry it can afford by adding the negative cost; the returned flag reflects the
    /// final entry. It is called only after CheckItemAmount has passed.
    /// </summary>
    bool ReduceItems()
    {
        bool nowView = false;
        for (int i = 0; i < needItems.Count; i++)
        {
            UpgradeNeedItem needItem = needItems[i];
            ItemData.ItemSort sort = needItem.itemType;
            int reqAmount = needItem.amount;
            int currentAmount = ItemData.Instance.getOwnedItemCount(sort.ToString());
            if (reqAmount > currentAmount)
            {
                nowView = false;
            }
            else
            {
                nowView = true;
                ItemData.Instance.addItem(-reqAmount, sort.ToString());
            }
        }
        return nowView;
    }

    /// <summary>
    /// Redraws from the now-current equipment, clears nowUpgrade and raises equipChangeEvent with
    /// false. It is reached both through HeroTypeSetting's newEquipMake and through the 8-second
    /// Invoke set when the upgrade starts.
    /// </summary>
    void UpgradeEnd()
    {
        setCell();
        nowUpgrade = false;
		if (equipChangeEvent != null) {
			equipChangeEvent (false);
		}
    }

    public void UpgradeBtnClicked()
    {
        if (!maxLevel)
        {
            if (upgradeType == UpTypeWithItem.equip)
            {
                if (!nowUpgrade)
                {
                    if (CheckItemAmount())
                    {
                        if (ReduceItems())
                        {
                            nowUpgrade = true;
							if (equipChangeEvent != null) {
								equipChangeEvent (true);
							}
							upgradeAnim.SetTrigger("Upgrade");
							SoundControl.NewEquip();

							// maxLevel is false here, so the current index is below the last enum
							// value and one step up is a valid equipment kind.
							EquipData.EquipType currentType = EquipData.Instance.getCurrentEquip ();
							int level = (int)currentType;
							int upEquipLevel = level + 1;
							if (newEquipShow != null) {
								// HeroTypeSetting plays the change and commits the new equipment
								// after 4 + 2 + 2 = 8 seconds, which matches the Invoke below.
								newEquipShow ((EquipData.EquipType)upEquipLevel);
							}
							Invoke ("UpgradeEnd", 8f);
                        }
                    }
                }
            }

            if (upgradeType == UpTypeWithItem.deal)
            {
                if (CheckItemAmount())
                {
                    if (ReduceItems())
                    {
                        // The deal level rises immediately and setCell redraws with the next cost
                        // row, so there is no wait as on the equipment path.
                        GameData.currentDealLv++;
                        SoundControl.PowerUp();
                        setCell();
                        upgradeAnim.SetTrigger("Upgrade");
                    }
                    else
                    {
                        Debug.LogError("Upgrade fail : not enough items");
                    }
                }
                else
                {
                    Debug.Log("not enough items");
                }
            }
        }
    }

    public enum UpTypeWithItem
    {
        equip,
        deal
    }

    /// <summary>
    /// Receives the shared needItems list after it is rebuilt.
    /// </summary>
    public delegate void DealItemEvent(List<UpgradeNeedItem> items);
    public delegate void EquipChangeMotion(bool change);
    public delegate void EquipUpgradeEvent(EquipData.EquipType equipType);
}
