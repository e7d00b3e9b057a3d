/*
 * Builds the list of items needed for the next deal level from a parsed CSV table, shows up to
 * four of them with their counts, and on upgrade spends those items and raises the deal level.
 * settingCell fills needItems and the widgets, and CheckItemAmount and ReduceItems read needItems.
 * For that reason settingCell must run before an upgrade click; OnEnable and every successful
 * upgrade make sure it does. At or above the local cap of 30 the list is left empty, so every
 * upgrade attempt fails.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SimpleJSON;

public class DealUpgradeCell : MonoBehaviour {
    public Image Item1Image;
    public Text Item1Amount;
    public Image Item2Image;
    public Text Item2Amount;
    public Image Item3Image;
    public Text Item3Amount;
    public Image Item4Image;
    public Text Item4Amount;

    private int currentLv;
    /// <summary>
    /// Holds the requirements for the next level only and is rebuilt by settingCell; an empty list
    /// means no upgrade is possible.
    /// </summary>
    private List<UpgradeNeedItem> needItems = new List<UpgradeNeedItem>();
    int MaxDealLv = 30;

    // Use this for initialization
    void Start() {
        
    }
    
    // Update is called once per frame
    void Update () {
    }

    void OnEnable() {
        settingCell();
    }

    void OnDisable() {
    }

    public void settingCell() {

        currentLv = GameData.currentDealLv;

        if ( currentLv < MaxDealLv ) {

            var dlv = currentLv + 1;
            // The row index equals the current level, so at level 0 the requirements for level 1
            // come from row 0.
            int index = dlv - 1;

            var uptable_node = CSVParser.DealUpgradeData;
            if ( uptable_node is JSONArray ) {
                var deal_need_node = uptable_node[index];

                if ( deal_need_node is JSONArray ) {

					// Slots 2 to 4 are hidden first and shown again only for entries that exist,
					// so a row with fewer items leaves no icons from an earlier level. Slot 1
					// stays visible.
					Item2Image.gameObject.SetActive( false );
					Item2Amount.gameObject.SetActive( false );

					Item3Image.gameObject.SetActive( false );
					Item3Amount.gameObject.SetActive( false );

					Item4Image.gameObject.SetActive( false );
					Item4Amount.gameObject.SetActive( false );

                    if ( needItems.Count > 0 ) {
                        needItems.Clear();
                    }

                    for ( int j = 0; j < deal_need_node.Count; j++ ) {
                        var itemnode = deal_need_node[j];

                        var key = itemnode["key"].Value;
                        // The entry's key must name an ItemSort member. Its numeric value indexes
                        // ItemImages, so that array must follow the enum's order.
                        var itemtype = ItemData.ParseEnum<ItemData.ItemSort>( key );
                        var needImage = ItemData.Instance.ItemImages[(int)itemtype];

                        var v = itemnode["value"].AsInt;

                        var upItem = new UpgradeNeedItem();
                        upItem.itemType = itemtype;
                        upItem.amount = v;

                        needItems.Add( upItem );

                        // Only the first four entries get a widget; any further entries still
                        // count as requirements.
                        if (j == 0) {
                            Item1Image.sprite = needImage;
                            Item1Amount.text = "X" + v.ToString();
                        } else if ( j == 1 ) {
							Item2Image.gameObject.SetActive( true );
                            Item2Amount.gameObject.SetActive( true );

                            Item2Image.sprite = needImage;
                            Item2Amount.text = "X" + v.ToString();
                        } else if ( j == 2 ) {
							Item3Image.gameObject.SetActive( true );
                            Item3Amount.gameObject.SetActive( true );

                            Item3Image.sprite = needImage;
                            Item3Amount.text = "X" + v.ToString();
                        } else if ( j == 3 ) {
							Item4Image.gameObject.SetActive( true );
                            Item4Amount.gameObject.SetActive( true );

                            Item4Image.sprite = needImage;
                            Item4Amount.text = "X" + v.ToString();
                        }
                    }
                    
                } else {
                    Debug.LogWarning( "DealData Must Array" );
                }
            } else {
                Debug.LogWarning( "DealData Must Array" );
            }

		} else {
			// At the cap the last level's items buy nothing more.
			needItems.Clear();
		}
    }

    /// <summary>
    /// Returns false as soon as one requirement is more than the owned count. Returns true only
    /// when the list is non-empty and every entry is covered, so an empty list gives false.
    /// </summary>
    private bool CheckItemAmount() {
        bool isenoguh = false;

        for (int i = 0; i < needItems.Count; i ++) {
            var item = needItems[i];
            var type = item.itemType;
            var amount = item.amount;
            var own_count = ItemData.Instance.getOwnedItemCount( type.ToString() );

            if ( amount > own_count ) {
                return false;
            } else {
                isenoguh = true;
            }
        }

        return isenoguh;
    }

    /// <summary>
    /// Deducts each requirement by adding its negative amount. The return value reflects only the
    /// last entry, which is true after CheckItemAmount has passed.
    /// </summary>
    private bool ReduceItems() {

        bool isenoguh = false;

        for (int i = 0; i < needItems.Count; i ++) {
            var item = needItems[i];
            var type = item.itemType;
            var amount = item.amount;
            var own_count = ItemData.Instance.getOwnedItemCount( type.ToString() );

            if ( amount > own_count ) {
                isenoguh = false;
            } else {
                isenoguh = true;
                ItemData.Instance.addItem( -amount, type.ToString() );
            }
        }

        return isenoguh;
    }

    /// <summary>
    /// Upgrade object.
    /// </summary>
    public void UpgradeBtnClicked() {

        if ( CheckItemAmount() ) {

            if ( ReduceItems() ) {

                // Uses the level cached by settingCell, then rebuilds the list for the level after
                // it.
                GameData.currentDealLv = currentLv + 1;

                settingCell();
                
            }
        } else {
        }
        
    }
}
