using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of the items an enemy throws when it dies.
/// </summary>
public class ItemThrowPool : MonoBehaviour
{
    public static ItemThrowPool current;

    public GameObject ItemThrowPrefab;

    private List<GameObject> items = new List<GameObject>();

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Throws one item of the given sort from start to end, reusing an idle one.
    /// </summary>
    public static void ThrowItem(ItemData.ItemSort sort, Vector3 start, Vector3 end)
    {
        GameObject obj = current.items.Find(o => !o.activeInHierarchy);
        if (obj == null)
        {
            obj = Instantiate(current.ItemThrowPrefab) as GameObject;
            obj.transform.SetParent(current.transform);
            current.items.Add(obj);
        }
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
