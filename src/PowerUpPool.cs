using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of the power-up icons shown over the hero when a stat rises; each hides itself after 1 s.
/// </summary>
public class PowerUpPool : MonoBehaviour
{
    public static PowerUpPool current;

    public GameObject PowerUpPrefab;

    private List<GameObject> items = new List<GameObject>();

    void Awake()
    {
        current = this;
    }

    public GameObject GetPooledItem(PowerUpControl.UpSort sort, Transform at)
    {
        GameObject obj = items.Find(o => !o.activeInHierarchy);
        if (obj == null)
        {
            obj = Instantiate(PowerUpPrefab) as GameObject;
            obj.transform.SetParent(transform);
            items.Add(obj);
        }
        obj.transform.position = at.position;
        obj.SetActive(true);
        obj.GetComponent<PowerUpControl>().SetPowerSort(sort);
        return obj;
    }
}
