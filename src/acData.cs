/// <summary>
/// JSON keys of one saved accessory: each name is an ACData field, so renaming one orphans saved data.
/// </summary>
public enum acData
{
    name, lv,
    effectName1, effectVal1, effectName2, effectVal2, effectName3, effectVal3, effectName4, effectVal4, effectName5, effectVal5,
    key, merged, equiped, acType, colorType, petSort, isNew, tempDelete, sellLocked,
    repairCount, favorite, repairFairyCount, repairResetCount, equipSet
}
