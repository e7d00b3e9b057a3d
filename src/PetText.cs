/*
 * Fetches pet strings from the pet text file, using a name as the row key. The overloads differ
 * only in where the name comes from: a PetData.PetSort member, a raw string, or a petTextSort
 * member.
 */
using UnityEngine;

public class PetText : MonoBehaviour {
    /// <summary>
    /// Lookup goes by member name, not value, so these groups can be reordered freely, but each
    /// name must match a row exactly.
    /// </summary>
    public enum petTextSort
    {
        Dragon,
        FairyQueen,
        FlyingDog,
        Ghost,
        Knight,
        Mecanic,
        MiniManager,
        Pig,
        MiniHero,
        Skiny,

        DragonEX,
        FairyQueenEX,
        FlyingDogEX,
        GhostEX,
        KnightEX,
        MecanicEX,
        MiniManagerEX,
        PigEX,
        MiniHeroEX,
        SkinyEX,


        DragonEffect,
		FairyQueenEffect,
		FlyingDogEffect,
		GhostEffect,
		KnightEffect,
		MecanicEffect,
		MiniManagerEffect,
		PigEffect,
		MiniHeroEffect,
		SkinyEffect,

        UpgradePet,
        MinimangerWarrning,
        NowSummon,
        DoSummon,
        WaitSummon,
        BuyPetSlot,
        SummonNewPet,
        NewPet
    }

    public static string GetPetName(PetData.PetSort petsort)
    {
        return TextParser.GetPetText(petsort.ToString());
    }

    public static string GetPetText(string key)
    {
         return TextParser.GetPetText(key);
    }

    

    public static string GetPetText(petTextSort sort )
    {
        return TextParser.GetPetText(sort.ToString());
    }
}
