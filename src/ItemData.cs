/*
 * Keeps the player's items, gold, fairy stones and bag counters in the shared SaveData JSON tree
 * under one child node, and exposes them through a lazily found or created singleton plus static
 * wrappers. The wrappers (AddGold, AddFairyStone, AddTimeStone and their Reduce twins) forward to
 * instance methods that read the current value, add a signed delta, clamp at zero, write the
 * result back and raise static events so listeners can refresh. addItem stores an item's own count
 * and then sends ordinary items on to InputBag, which checks the bag fill counter against the
 * effective capacity and informs the BagControl. Fairy stones and time stones also write a second
 * copy through SecureData, and reading fairy stones compares the two. Item prices and drop rates
 * come lazily from CSVParser.ItemData, and bag levels, lock flags and a stage-based tier complete
 * the class.
 */
using UnityEngine;
using System;
using SimpleJSON;
using UnityEngine.UI;


public class ItemData : MonoBehaviour
{

    /// <summary>
    /// Backing field for Instance; stays null until the first Instance read, which then reuses a
    /// component already in the scene or creates one.
    /// </summary>
    static ItemData _instance =  null ;

    public static ItemData Instance
    {
        get {

            // Unity's overloaded bool test treats a destroyed component as false, so a destroyed
            // instance is also replaced on the next read.
            if (!_instance)
            {
                _instance = GameObject.FindObjectOfType(typeof(ItemData)) as ItemData;
                
                if(!_instance){
                    // A component created here has none of the inspector references (labels,
                    // animator, bag and slave controls), so the members that use them test for
                    // null before use.
                    _instance = new GameObject("ItemData").AddComponent(typeof(ItemData)) as ItemData;
                }

            }
            return _instance;
        }
    }
    //-------------------------------------------------------------------------------


    public enum ItemSort
    {
        /// <summary>
        /// The numeric values matter: getItemChance casts an int to this enum and
        /// SetItemLockedDefaluts walks it by index, so inserting a member shifts every later item.
        /// </summary>
        TimeStone = 0,

        Wood,
        Stone,
        Metal,

        Silk,
        Diamond,
        Bone,
        Blood,
        Scale,
        Teeth,
        RedBlood,
        GoldScale,
        RedDiamond,
        GoldBar ,
        RedScale,
        Cube,
        BlueSoul,
        RedSoul,
        Tears
    }

	/// <summary>
	/// Rows keyed by item name, each with rate and price fields; filled from CSVParser.ItemData on
	/// first use by getItemPrice or getItemChance.
	/// </summary>
	public JSONNode itemResourceData;
    public Text GoldAmountLabel;
    public Text GoldAmountLabel2;
    public Animator GoldAddAnim;
    public BagControl bagControl;
    public SlaveControl slaveControl;

    public Sprite[] ItemImages;
    public Sprite[] ItemPopUpImages;

    public delegate void BagUpgradeEvent();
   public static event BagUpgradeEvent bagUpgrade;

    public delegate void ItemAddEvent ( string itemName );
    /// <summary>
    /// Raised with the item name after a bag insert is accepted or a time stone count changes;
    /// goldAdded shares this delegate type but is raised with an empty string.
    /// </summary>
    public static event ItemAddEvent ItemAdded;

    public static event ItemAddEvent goldAdded ;

    public delegate void FairyStoneEvent ();
    public static event FairyStoneEvent FairyStoneAdded;

    public delegate void ReduceStones ();
    public static event ReduceStones reduceStoneEvent;

    /// <summary>
    /// Name of the child node of SaveData.data that holds every value this class stores;
    /// ItemDataReset swaps out this whole node.
    /// </summary>
    static readonly string itemDataFileName = "itemData";
    static readonly string amount_key = "amount";
    public static readonly string rate_key = "rate";
    public static readonly string price_key = "price";

    public static readonly string stage_key = "stage";

    public static readonly string gold_key = "Gold";

    public static readonly string bagMaxCapacity_key = "BagMaxCapacity";
    public static readonly string bagCurrentCapacity_key = "BagCurrentCapacity";

    public static readonly string bagLv_key = "BagLevel";
    public static readonly string bagUpgradeCost_key = "BagUpgradeCost";

    public static readonly string fairyStone_key = "FairyStone";


    /// <summary>
    /// Pushes the saved gold total into the labels once at startup; later changes refresh them
    /// through add_gold.
    /// </summary>
    void Start(){

        long value = getGold ();

        changeGoldValue (value);
       
    }

    void Update(){
    }
    /// <summary>
    /// Replaces the whole item node with an empty one, so every amount reads as none.
    /// </summary>
    public static void ItemDataReset ()
    {
        SaveData.data[itemDataFileName] = new JSONClass();
        SaveData.save();

    }

    /// <summary>
    /// Case-insensitive name-to-enum conversion; Enum.Parse throws ArgumentException for a name
    /// that matches no member.
    /// </summary>
    public static T ParseEnum<T>(string value)
    {
        return (T) Enum.Parse(typeof(T), value, true);
    }

    /// <summary>
    /// Loads the table only once; later calls keep the same reference.
    /// </summary>
    private void getItemResourceData(){

		if (itemResourceData == null) {

			itemResourceData = CSVParser.ItemData;


		}

	}

	public int getItemPrice (string name) {
		int itemPrice = 0;

		if (itemResourceData == null) {

			getItemResourceData ();
		}

	

		itemPrice = itemResourceData[name][price_key].AsInt;

		return itemPrice;
	}



	public int getItemChance (int itemSort) {

        // The int is cast without a range check; a value outside ItemSort gives a numeric ToString
        // such as "25", which then becomes the row key.
        ItemSort sort = (ItemSort)itemSort;

		if (itemResourceData == null) {

			getItemResourceData ();
		}





		return itemResourceData[sort.ToString()][rate_key].AsInt;
	}

	/// <summary>
	/// Adds a signed delta to a named item's stored amount and saves it, then routes by name: the
	/// gold key only logs an error, the fairy stone and bag keys stop there, time stones refresh
	/// their secure copy and raise ItemAdded, and every other name goes on to InputBag with the
	/// possibly clamped delta.
	/// </summary>
	public void addItem (int amount , string name ){


		int currentAmount = 0;


		// An absent entry counts as 0: SimpleJSON hands back a placeholder that compares equal to
		// null for a missing key, and assigning through the same chain later creates the nodes.
		if (SaveData.data [itemDataFileName][name][amount_key] != null) {

			currentAmount = SaveData.data [itemDataFileName][name][amount_key].AsInt;
		}


		currentAmount += amount;


		// Clamping means a removal larger than the stock leaves 0, not a negative count, and only
		// the stock leaves the bag.
		if (currentAmount < 0) {
			// Example: stock 3 and amount -5 give currentAmount -2, so amount becomes -5 - (-2) =
			// -3 and the bag is told to drop 3, which matches what was actually removed.
			amount -= currentAmount;
			currentAmount = 0;
		}

		SaveData.data[itemDataFileName][name][amount_key] = currentAmount.ToString ();

        SaveData.save();



        if (name == gold_key)
        {
            Debug.LogError("Gold Can't add addItem function");
        }
        else if (name == fairyStone_key)
        {

        }
        else if (name == bagCurrentCapacity_key)
        {

        }
        else if (name == bagMaxCapacity_key)
        {

        }
        else if (name == ItemSort.TimeStone.ToString())
        {
            
            // Written from the already clamped total, so the secure copy and the plain count hold
            // the same number.
            SecureData.saveSecureData(currentAmount, ItemSort.TimeStone.ToString());
            if (ItemAdded != null) ItemAdded(name);
        }
        else
        {

            // Reached for every ItemSort except TimeStone and for any unrecognised name, so
            // removals (negative amounts) also pass through the capacity logic.
            InputBag(amount, name);

        }

	
        
        
	}

    /// <summary>
    /// Moves the shared bag fill counter by amount and refuses any change that would push it past
    /// BagMaxCapacity; on success it clamps at 0, raises ItemAdded, stores the counter and passes
    /// the delta to the BagControl when one is assigned.
    /// </summary>
    public void InputBag(int amount , string itemName)
    {

        // Read through the property, so an equipped MiniManager's multiplier counts toward the
        // limit.
        int maxCapacity = BagMaxCapacity;

        int currentAmount = 0;

        if (SaveData.data[itemDataFileName][bagCurrentCapacity_key][amount_key] != null)
        {

            currentAmount = SaveData.data[itemDataFileName][bagCurrentCapacity_key][amount_key].AsInt;
        }

        // Example: capacity 40 and fill 38 accept amount 2 (40 is not over) but refuse 3. A
        // refusal changes nothing here and raises no event, and negative amounts never trip this
        // test.
        if (maxCapacity < currentAmount + amount)
        {

            Debug.LogWarning("Can't Input Item in the bag");

        }
        else
        {
            // Cleared on every accepted change, removals included.
            BagControl.BagIsFull = false;

            currentAmount += amount;

            // Only a removal larger than the current fill gets here; the counter is then stored as
            // 0.
            if (currentAmount < 0)
            {
                currentAmount = 0;
                Debug.LogWarning("Bag's capacity can't be minus");
            }

            if (ItemAdded != null)
            {

                ItemAdded(itemName);
            }

            SaveData.data[itemDataFileName][bagCurrentCapacity_key][amount_key] = currentAmount.ToString();
            SaveData.save();
            if(bagControl != null){

            bagControl.InputBag(amount);
            }

        }
    }

    /**
 * 소유하고 있는 아이템 갯수 
 */
    public int getOwnedItemCount(string name)
    {

        // Generic counter read used for items and for both bag keys, which share the same amount
        // layout; an absent entry reads as 0.
        int currentAmount = 0;


        if (SaveData.data[itemDataFileName][name][amount_key] != null)
        {

            currentAmount = SaveData.data[itemDataFileName][name][amount_key].AsInt;
        }

        if (name == gold_key)
        {
            Debug.LogError("Gold Can't get getOwnedItemCount function");
        }
        if (name == "bagMaxCapacity_key")
        {
            Debug.Log("currentAmount : " + currentAmount);
        }

        return currentAmount;
    }

	/**
	 * 소지금 
	 */
	private long getGold (){
		long currentAmount = 0;

		if (SaveData.data [itemDataFileName][gold_key][amount_key] != null) {

			// Parsed with Convert.ToInt64 instead of AsInt so totals beyond the int range survive;
			// a non-numeric string makes Convert throw FormatException.
			currentAmount = Convert.ToInt64(SaveData.data [itemDataFileName][gold_key][amount_key].Value);
		}

		return currentAmount;

	}

    /**
    * bag Lv
    */
    public int currentBagLv()
    {

        // Defaults to 1 when nothing is saved; the level is stored directly under its key, not
        // under an amount field.
        int currentLv = 1;


        if (SaveData.data[itemDataFileName][bagLv_key] != null)
        {

            currentLv = SaveData.data[itemDataFileName][bagLv_key].AsInt;
        }

        return currentLv;
    }

    /**
    * bag업그레이드 비용 
    */

    public long bagUpgradeCost()
    {
        // Falls back to UpgradeData.BagBasicCost until SetBagLv stores a cost.
        long currentCost = UpgradeData.BagBasicCost;


        if (SaveData.data[itemDataFileName][bagUpgradeCost_key] != null)
        {

            currentCost = Convert.ToInt64(SaveData.data[itemDataFileName][bagUpgradeCost_key].Value);
        }

        return currentCost;
    }

    /// <summary>
    /// Level 1 resets capacity and cost to their base values; any other level adds
    /// UpgradeData.BagUpgradeAmount to the stored capacity and derives the next cost from the
    /// current one, so calling it twice with the same level applies the increase twice. bagUpgrade
    /// listeners run before the save call.
    /// </summary>
    public void SetBagLv(int lv)
    {
        SaveData.data[itemDataFileName][bagLv_key] = lv.ToString();

      

        if (lv == 1)
        {
                SaveData.data[itemDataFileName][bagMaxCapacity_key][amount_key] = UpgradeData.BagBaseCapacity.ToString();
            SaveData.data[itemDataFileName][bagUpgradeCost_key] = UpgradeData.BagBasicCost.ToString();

            if (bagUpgrade != null)
            {

                bagUpgrade();
            }

           
        }
        else
        {
            // Uses the raw stored capacity, not BagMaxCapacity, so the MiniManager multiplier is
            // never written back into the save.
            int Capacity = SaveData.data[itemDataFileName][bagMaxCapacity_key][amount_key].AsInt;
            int amount = Capacity + UpgradeData.BagUpgradeAmount;
            SaveData.data[itemDataFileName][bagMaxCapacity_key][amount_key] = amount.ToString();

            long bagBasicCost = bagUpgradeCost();
            // The cost compounds: each step feeds the previously stored cost and the new level
            // into UpgradeData.BagUpgradeCostRate.
            long updatedCost = UpgradeData.BagUpgradeCostRate(bagBasicCost, lv);
           


            SaveData.data[itemDataFileName][bagUpgradeCost_key] = updatedCost.ToString();

            if (bagUpgrade != null)
            {

                bagUpgrade();
            }
        }

        SaveData.save();

    }


    /// <summary>
    /// Effective bag limit. A stored 0 or missing value is replaced by UpgradeData.BagBaseCapacity,
    /// which is also written into the tree as a side effect of reading.
    /// </summary>
    public static int BagMaxCapacity
    {
        get
        {
            int capacity = Instance.getOwnedItemCount(bagMaxCapacity_key);

            if (capacity == 0)
            {
                capacity = UpgradeData.BagBaseCapacity;
                SaveData.data[itemDataFileName][bagMaxCapacity_key][amount_key] = capacity.ToString();
            }

            // Example: stored 40 with MiniManager at effective level 1 gives effect 100, a
            // multiplier of 1 + 100 * 0.01 = 2.0 and a limit of 80; the int cast drops any
            // fraction.
            if (PetData.CheckEquipedPet(PetData.PetSort.MiniManager) ) {

                capacity = (int)(capacity * PetData.AcualPetEffectPercent(PetData.PetSort.MiniManager));

            }


             return capacity;
            
        }

        // Writes the raw value only; the pet multiplier is applied again on the next read.
        set
        {
            SaveData.data[itemDataFileName][bagMaxCapacity_key][amount_key] = value.ToString();
        }
    }

    /// <summary>
    /// Same read as BagMaxCapacity without the pet multiplier, giving the unboosted stored size.
    /// </summary>
    public static int BagOriginMaxCapacity
    {
        get
        {
            int capacity = Instance.getOwnedItemCount(bagMaxCapacity_key);

            if (capacity == 0)
            {
                capacity = UpgradeData.BagBaseCapacity;
                SaveData.data[itemDataFileName][bagMaxCapacity_key][amount_key] = capacity.ToString();
            }
            

            return capacity;

        }


    }

    /// <summary>
    /// The bag fill counter that InputBag maintains.
    /// </summary>
    public static int BagCurrentCapacity
    {
        get
        {

            int capacity = Instance.getOwnedItemCount(bagCurrentCapacity_key);

            return capacity;
        }

        // Overwrites the counter with no capacity check and raises bagUpgrade rather than
        // ItemAdded.
        set
        {
            SaveData.data[itemDataFileName][bagCurrentCapacity_key][amount_key] = value.ToString();
            SaveData.save();

            if (bagUpgrade != null)
            {
                bagUpgrade();
            }

        }
    }



    /**
	 * UI update 
	 */
    void changeGoldValue(long currentAmount)
    {

        // 3자리 콤마 처리 
        string comma = string.Format("{0:#,##0}", currentAmount);
        

        // The {0:#,##0} format turns 1234567 into 1,234,567 with the current culture's group
        // separator, and 0 into 0.
        if(GoldAmountLabel != null){
            GoldAmountLabel.text = comma;
            GoldAmountLabel2.text = comma;
        }
    }

	/**
	 * Gold 증가 
	 */
	void add_gold(long val){

		long currentAmount = CurrentGold;

		long value = currentAmount + val;

		// Example: 100 gold and val -250 give -150, which is stored as 0.
		if (value < 0) {

			value = 0;
		}

        // The CoinUp trigger also fires for reductions, since add_gold serves both AddGold and
        // ReduceGold.
        if (GoldAddAnim != null)
        {

            GoldAddAnim.SetTrigger("CoinUp");
        }

        // Stored as text so long values keep full precision.
        SaveData.data[itemDataFileName][gold_key][amount_key] = value.ToString();


        SaveData.save();

		changeGoldValue (value);

        // Raised with an empty string; the new total is read from CurrentGold.
        if (goldAdded != null)
        {


            goldAdded(string.Empty);
        }




    }

	/**
	 * 현재 또라이 머니 
	 */
	public static long CurrentGold {
		get {
            return Instance.getGold();

        }
	}

	

	/**
	 * 또라이 머니 추가 
	 */
	public static void AddGold (long value) {
		Instance.add_gold(value);

	}

	/**
	 * 또라이 머니 차감 
	 */
	public static void ReduceGold (long value) {
		// The value is negated here, so a negative argument adds gold.
		Instance.add_gold(-value);
	}


    /// <summary>
    /// Reads the fairy-stone count and compares it with the copy in SecureData: a mismatch quits
    /// the application and yields 0, and outside dev mode a count above 999989 calls
    /// SecureControl's ChectingDetaction.
    /// </summary>
    private int getFairyStone()
    {
        int currentAmount = 0;

        if (SaveData.data[itemDataFileName][fairyStone_key][amount_key] != null)
        {

            currentAmount = SaveData.data[itemDataFileName][fairyStone_key][amount_key].AsInt;
        }

        // Only compares when a secure copy exists; before the first add_fairyStone any stored
        // count passes.
        if (SecureData.checkMemoryHack(currentAmount, fairyStone_key))
        {
            // Application.Quit is ignored inside the Unity editor, so there the 0 return is what
            // callers see.
            Application.Quit();
            return 0;
        }

        if (GameControl.isDevMode == false && currentAmount > 999989)
        {

           SecureControl.current.ChectingDetaction();
        }

        return currentAmount;
    }


    /// <summary>
    /// Read, add, clamp, store: the plain value and its secure copy are written from the same
    /// clamped number so the comparison in getFairyStone keeps matching.
    /// </summary>
    void add_fairyStone(int val)
    {

        // Reading through CurrentFairyStone runs the secure comparison first; on a mismatch it
        // returns 0, so the new total is computed from 0.
        int currentAmount = CurrentFairyStone;

        int value = currentAmount + val;

        if (value < 0)
        {
            value = 0;
        }

        SaveData.data[itemDataFileName][fairyStone_key][amount_key] = value.ToString();

        SaveData.save();

        SecureData.saveSecureData(value, fairyStone_key);

        if (FairyStoneAdded != null)
        {

            FairyStoneAdded();
        }

    }


    public static int CurrentFairyStone
    {
        get
        {
            return Instance.getFairyStone();

        }
    }

    public static void AddFairyStone(int amount)
    {
        Instance.add_fairyStone(amount);

    }

    /// <summary>
    /// reduceStoneEvent fires after the change and is shared with ReduceTimeStone; AddFairyStone
    /// does not raise it.
    /// </summary>
    public static void ReduceFairyStone(int amount)
    {
        Instance.add_fairyStone(-amount);

        if (reduceStoneEvent != null)
        {
            reduceStoneEvent();
        }
    }


    /// <summary>
    /// Returns the stored flag for name; with nothing stored, Wood, Stone and Metal default to
    /// false and every other name to true.
    /// </summary>
    public static bool Rocked(string name)
    {
        bool isRocked = true;

        if (name == ItemSort.Wood.ToString() || 
            name == ItemSort.Stone.ToString() ||
            name == ItemSort.Metal.ToString())
        {
            isRocked = false;
        }

        if (SaveData.data[itemDataFileName][name][RockedItem_key] != null)
        {
            isRocked = SaveData.data[itemDataFileName][name][RockedItem_key].AsBool;
        }
        
        return isRocked;

    }

    public static void SetRocked(string name, bool rock)
    {
        // bool.ToString stores "True" or "False", which AsBool reads back in Rocked.
        SaveData.data[itemDataFileName][name][RockedItem_key] = rock.ToString();

        SaveData.save();

        

    }

    /// <summary>
    /// Writes an explicit flag for every ItemSort except TimeStone, since the loop starts at 1:
    /// indexes 1 to 3 (Wood, Stone, Metal) get false and 4 onward (Silk to Tears) get true, the
    /// same as Rocked's defaults.
    /// </summary>
    public static void SetItemLockedDefaluts()
    {
        int count = Enum.GetNames(typeof(ItemSort)).Length;

        for (int i = 1; i < count; i++)
        {
            if(i < 4 ){

                SetRocked(((ItemSort)i).ToString(), false);
            }
            else
            {
                SetRocked(((ItemSort)i).ToString(), true);
            }
            
        }

    }

    /// <summary>
    /// Declared after its users; static readonly fields are initialized before any of them is read,
    /// so the position does not matter.
    /// </summary>
    private static readonly string RockedItem_key = "RockedItem";

    /// <summary>
    /// Overwrites tier through ascending thresholds: 4 up to stage 50, one more per 50 stages up to
    /// 16 above 600, then one more per 100 up to 19 above 900. Examples: stage 120 gives 6, stage
    /// 750 gives 17, and stage 0 or below gives 4.
    /// </summary>
    public static int ItemTier
    {
        get
        {
          

            int tier = 0;

            int stage = GameData.CurrentStage;

			if (stage <= 50) {
				tier = 4;
			}
				

			if (stage > 50) {
				tier = 5;
			}
					

			if (stage > 100) {
				tier = 6;
			}
					

			if (stage > 150) {
				tier = 7;
			}
					

			if (stage > 200) {
				tier = 8;
			}
					

			if (stage > 250) {
				tier = 9;
			}

			if (stage > 300) {
				tier = 10;
			}

			if (stage > 350) {
				tier = 11;
			}

			if (stage > 400) {
				tier = 12;
			}

			if (stage > 450) {
				tier = 13;
			}

			if (stage > 500) {
				tier = 14;
			}

			if (stage > 550) {
				tier = 15;
			}

			if (stage > 600) {
				tier = 16;
			}

			if (stage > 700) {
				tier = 17;
			}

			if (stage > 800) {
				tier = 18;
			}

			if (stage > 900) {
				tier = 19;
			}
            return tier;
        }
    }

    public static int TimeStoneAmount
    {
        get
        {
            // Reads the plain count only; the secure copy addItem writes for time stones is not
            // compared here.
            return Instance.getOwnedItemCount(ItemSort.TimeStone.ToString());
        }

       
    }

    public static void AddTimeStone(int amount)
    {
        Instance.addItem(amount, ItemSort.TimeStone.ToString());
    }

    public static void ReduceTimeStone(int amount)
    {
        // The negative amount is clamped at 0 inside addItem before reduceStoneEvent is raised.
        Instance.addItem(-amount, ItemSort.TimeStone.ToString());

        if (reduceStoneEvent != null)
        {
            reduceStoneEvent();
        }
    }
}
