/*
 * Groups static tracking entry points for monetization, time travel, stage progress and
 * fairy-stone and time-stone spending. Each spending category is named by an enum value that
 * callers pass with the amount spent. The static readonly strings hold key names. Each method body
 * is empty, so calling one changes no game state.
 */
using UnityEngine;

public class BSAnalytics : MonoBehaviour {

    static readonly string Stage = "Stage";
    static readonly string count = "TimeTravel_count";
    static readonly string HeroAttack = "HeroAttackLV";
    static readonly string HeroHP = "HeroHPLV";
    static readonly string Equip = "Equip";
    static readonly string FairyAttackLv = "FairyAttackLv";
    static readonly string TimeStoneAmount = "TimeStoneAmount";


    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
    
    public static void Monetize(int addedAmount){
      
    }

    public static void TimeTrevel(int timeStoneAmount){
        
    }

    public static void StageTracking(){
       
    }

    /// <summary>
    /// Spending categories passed to FairyStoneTracking together with the amount spent.
    /// </summary>
    public enum FairyStoneUsage { Fairybless, Add_Gold, Manager_Speed,Fairy_Gold_Upgrade,Add_New_Fairy, }
    public static void FairyStoneTracking(FairyStoneUsage key, int amount){
        
    }

    /// <summary>
    /// Spending categories passed to TimeStoneTracking together with the amount spent.
    /// </summary>
    public enum TimeStoneUsage { Hero_speed, Hero_recover, Hero_increase_hp,HP_Potion_cooltime,Dragon_potion_cooltime, Dragon_potion_effect,Fairy_attack };
    public static void TimeStoneTracking(TimeStoneUsage key, int amount){
        
    }
}
