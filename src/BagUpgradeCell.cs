/*
 * Shows the gold price and capacity gain of the next bag upgrade; pressing the button spends that
 * gold to raise the bag level and then refreshes both labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagUpgradeCell : MonoBehaviour {
    public Text AmountLabel;
    public Text NextCapacity;
    private long UpgradeCost;

    // Use this for initialization
    void Start () {
        setting();
    }
    
    // Update is called once per frame
    void Update () {
    }

    void OnEnable() {
        setting();
    }

    void setting() {
        UpgradeCost = ItemData.Instance.bagUpgradeCost();
        AmountLabel.text = UpgradeCost.ToString();

        int nextlv = ItemData.BagMaxCapacity;
        NextCapacity.text = nextlv.ToString() + " + " + UpgradeData.BagUpgradeAmount;
    }

    /// <summary>
    /// Returns silently when gold is short. Otherwise it deducts the cost cached by setting, then
    /// calls setting again so the label shows the new level's price.
    /// </summary>
    public void UpgradeBtn() {
        var currentGold = ItemData.CurrentGold;

        if ( currentGold < UpgradeCost )
            return;

        ItemData.ReduceGold( UpgradeCost );
        var currentLv = ItemData.Instance.currentBagLv();

        ItemData.Instance.SetBagLv( currentLv + 1 );

        setting();
    }
}
