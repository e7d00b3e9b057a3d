/*
 * Turns a TimestoneTextSort member into its string from the timestone text file. The member's name
 * is the row key and the current language picks the column; an unknown name yields null.
 */
using UnityEngine;

public class TimestoneText : MonoBehaviour {
    /// <summary>
    /// Members are matched by name, so their order does not matter, but their spelling must equal
    /// the file's keys.
    /// </summary>
    public enum TimestoneTextSort
    {
        TimeTravelTitle,
        TimeTravelExplain,
        TimeTravelYes,
        TimeTravel,
        TimeTravelStage,
        TimeTravelHeroLV,
        TimeTravelFairy,
        TimeTravelEquip,
        TimeTravelBag,
        TimeTravelTotal,
        AutoItemGetTitle,
        AutoItemGet,
        speedUpTitle,
        recoverTitle,
        helthUpTitle,
        potionCoolTitle,
        dragonpotionUpTitle,
        dragonpotionCoolTitle,
        FairyAttackExplain,
        FairyAttackMaxExplain,
        TimetravelReward,
        TimeTravelShow,
        PercentIncrease,
        IntIncrease,
        HPPotionEffect,
        AttackIncrease,
        Sec,
        DragonPotionEffect

    }

    public static string GetTimestoneText(TimestoneTextSort sort)
    {
        return TextParser.GetTimestoneText(sort.ToString());
    }
}
