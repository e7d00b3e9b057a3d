/*
 * Subclasses HeroTypeSetting unchanged, so EquipScrollView can collect these cells by type.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroTypeCell : HeroTypeSetting {
    
}
