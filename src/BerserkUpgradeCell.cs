/*
 * Each time the object is enabled, refreshes two labels: the stone cost of the next dragon potion
 * upgrade, and the hero attack point followed by " + 10".
 */
using UnityEngine;
using UnityEngine.UI;

public class BerserkUpgradeCell : MonoBehaviour {

    public Text AmountLabel;
    public Text NextBerserkLabel;
    private long UpgradeCost;

    // Use this for initialization
    void Start () {
        
    }
    
    // Update is called once per frame
    void Update () {
	
    }

    void OnEnable() {
        setting();
    }

    void setting() {
        // TimeStoneData supplies its base amount when no cost is stored.
        UpgradeCost = TimeStoneData.DragonPotionUpgradeCost;
        AmountLabel.text = UpgradeCost.ToString();

        var nextpoint = GameData.HeroAttackPoint;

        NextBerserkLabel.text = nextpoint.ToString() + " + " + 10.ToString();
    }

    public void UpgradeBtn() {
    }
}
