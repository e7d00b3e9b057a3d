/// <summary>
/// Indices into an equipment tier's hero sprites (EquipData.getHeroSprites). Hero renderer slots 6
/// and 7 take Shoes and Weapon; Fire is the tier's icon.
/// </summary>
public enum HeroSprite
{
    Shoes = 5,
    Weapon = 6,
    Fire = 7
}
