/*
 * Returns strings for UpgradeTextSort members, looked up by member name in the upgrade text file
 * for the current language, or null when no row matches.
 */
using UnityEngine;

public class UpgradeText : MonoBehaviour {

    public enum UpgradeTextSort
    {
        FairyAttack,
        HeroEquip,
        MakeEquip,
        HeroEquipEffect,
        DealSkill,
        LvUp,
        DealEffect,
        HeroAttack,
        AttackPoint,
        DragonPotion,
        IncreaseAttack,
        BagLv,
        BagCapacity,
        HeroHp,
        Hp,
        FairyAttackPoint,
        HeroStatus
    }

    public static string GetUpgradeText(UpgradeTextSort sort)
    {
        return TextParser.GetUpgradeText(sort.ToString());
    }
}
