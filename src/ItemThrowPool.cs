using UnityEngine;

/// <summary>
/// Pool of the items an enemy throws when it dies.
/// </summary>
public class ItemThrowPool : ObjectPool
{
    public static ItemThrowPool current;

    public GameObject ItemThrowPrefab;

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Throws one item of the given sort from start to end, reusing an idle one.
    /// </summary>
    public static void ThrowItem(ItemData.ItemSort sort, Vector3 start, Vector3 end)
    {
        GameObject obj = current.GetIdle(current.ItemThrowPrefab);
        obj.transform.position = start;
        obj.SetActive(true);
        ItemThrow item = obj.GetComponent<ItemThrow>();
        item.itemType = sort;
        item.ThrowItem(start, end);
    }

    /// <summary>
    /// Removes every drop still on the field.
    /// </summary>
    public static void ItemReset()
    {
        foreach (GameObject obj in current.items)
        {
            obj.SetActive(false);
        }
        EnemyControl.ThrowItemCount = 0;
    }
}
