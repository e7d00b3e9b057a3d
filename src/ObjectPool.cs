using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the pools: hands out an idle clone of a prefab, making a new one under the pool when
/// every clone is in use.
/// </summary>
public abstract class ObjectPool : MonoBehaviour
{
    protected List<GameObject> items = new List<GameObject>();

    protected GameObject GetIdle(GameObject prefab)
    {
        GameObject obj = items.Find(o => !o.activeInHierarchy);
        if (obj == null)
        {
            obj = Instantiate(prefab);
            obj.transform.SetParent(transform);
            items.Add(obj);
        }
        return obj;
    }
}
