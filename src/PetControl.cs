using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pet screen: shows the equipped pets in their slots, opens a pet's explain view, and equips
/// or unequips owned pets.
/// </summary>
public class PetControl : MonoBehaviour
{
    public delegate void PetEvent();
    public static event PetEvent petEquiped;

    public static PetControl current;

    // Indexed by (int)PetSort - 1: Dragon..Skiny.
    public Sprite[] PetImages;
    // One image per summon slot, up to PetData.MaxEquipedPet.
    public Image[] PetEquipCells;
    public PetExplainView explainView;
    public PetDragonControl DragonPet;

    void Awake()
    {
        current = this;
    }

    void Start()
    {
        SetPetEquipCells();
    }

    public void SetPetEquipCells()
    {
        PetData.PetSort[] pets = PetData.EquipedPets;
        for (int i = 0; i < PetEquipCells.Length; i++)
        {
            PetEquipCells[i].gameObject.SetActive(i < PetData.MaxSummonCount);
            PetEquipCells[i].sprite = i < pets.Length ? PetImages[(int)pets[i] - 1] : null;
        }
        DragonPet.gameObject.SetActive(PetData.CheckEquipedPet(PetData.PetSort.Dragon));
    }

    public void ShowPetExplain(PetData.PetSort sort)
    {
        explainView.SetExplain(sort);
        explainView.ShowExplainView(true);
    }

    /// <summary>
    /// Equips an owned pet into a free summon slot, or unequips it when it is equipped.
    /// </summary>
    public void EquipPet(PetData.PetSort sort)
    {
        if (PetData.CheckEquipedPet(sort))
        {
            PetData.UnEquipPet(sort);
        }
        else if (System.Array.IndexOf(PetData.OwnedPets, sort) < 0)
        {
            return;
        }
        else if (PetData.EquipPet(sort))
        {
            PetData.SetPetUsage(sort);
        }
        else
        {
            PopUpControl.ShowToastMessage(PetText.GetPetText(PetText.petTextSort.BuyPetSlot));
            return;
        }
        SetPetEquipCells();
        if (petEquiped != null)
        {
            petEquiped();
        }
    }
}
