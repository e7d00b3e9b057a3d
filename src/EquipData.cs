using UnityEngine;
using SimpleJSON;

/// <summary>
/// The hero's equipment tier, kept under the "EquipData" node of the save, with each tier's hero
/// sprites and bonuses.
/// </summary>
public class EquipData : MonoBehaviour
{
    /// <summary>
    /// Tiers from lowest to highest; the last member is the top tier.
    /// </summary>
    public enum EquipType
    {
        awakening,
        darkWarrior,
        mecaHero,
        blueKnight,
        superJelly,
        heavenly,
        ancient,
        futureFighter
    }

    public delegate void EquipEvent();
    public static event EquipEvent EquipUpgradeEvent;

    // Hero sprites of each tier, indexed by hero renderer slot and HeroSprite.
    public Sprite[] awakening;
    public Sprite[] darkWarrior;
    public Sprite[] mecaHero;
    public Sprite[] blueKnight;
    public Sprite[] superJelly;
    public Sprite[] heavenly;
    public Sprite[] ancient;
    public Sprite[] futureFighter;

    static readonly string EquipData_key = "EquipData";
    static readonly string currentEquip_key = "currentEquip";

    static EquipData _instance;
    public static EquipData Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = GameObject.FindObjectOfType(typeof(EquipData)) as EquipData;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public EquipType getCurrentEquip()
    {
        JSONNode n = SaveData.data[EquipData_key][currentEquip_key];
        return n != null ? (EquipType)n.AsInt : EquipType.awakening;
    }

    public void SetCurrentEquip(EquipType type)
    {
        SaveData.data[EquipData_key][currentEquip_key] = ((int)type).ToString();
        SaveData.save();
        if (EquipUpgradeEvent != null)
        {
            EquipUpgradeEvent();
        }
    }

    public Sprite[] getHeroSprites(EquipType type)
    {
        Sprite[][] tiers = { awakening, darkWarrior, mecaHero, blueKnight, superJelly, heavenly, ancient, futureFighter };
        return tiers[(int)type];
    }

    /// <summary>
    /// Attack bonus as a fraction: 3.2 per tier above the first, so tier 2 gives +320%.
    /// </summary>
    public static float EquipPowerUpRate(EquipType type)
    {
        return (int)type * UpgradeData.EquipPowerUpRate;
    }

    /// <summary>
    /// Critical rate bonus in percent: 1 per tier above the first.
    /// </summary>
    public static float EquipCriticalUpRate(EquipType type)
    {
        return (int)type * UpgradeData.EquipCriticalUp;
    }

    /// <summary>
    /// Back to the first tier (time travel).
    /// </summary>
    public static void EquipDataReset()
    {
        SaveData.data[EquipData_key][currentEquip_key] = ((int)EquipType.awakening).ToString();
        SaveData.save();
    }
}
