/*
 * Looks up manager costume strings by enum member name in the manager costume text file. Costume
 * names and MCText labels share that file, so a name present in both resolves to the same first
 * matching row, and a missing key gives null.
 */
using UnityEngine;

public class ManagerCostumeText : MonoBehaviour {
    public enum MCText
    {
        nowEquip,
        equip,
        dragonCriticalEffect,
        dragonCriticalRate,
        fariyCriticalEffect,
        fairyCriticalRate,
        purchaseCostume,
        putOnCostume,
        notEnoughBossTicket,
        fingerProtectEffect,
        upgradeCostume

    }

    public static string CostumeName(ManagerCostumeData.ManagerCostume cType)
    {
        return TextParser.GetMangerCostumeText(cType.ToString());
    }

    public static string getStr(MCText key)
    {
        return TextParser.GetMangerCostumeText(key.ToString());
    }
}
