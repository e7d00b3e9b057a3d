using UnityEngine;

/// <summary>
/// Pool of the power-up icons shown over the hero when a stat rises; each hides itself after 1 s.
/// </summary>
public class PowerUpPool : ObjectPool
{
    public static PowerUpPool current;

    public GameObject PowerUpPrefab;

    void Awake()
    {
        current = this;
    }

    public GameObject GetPooledItem(PowerUpControl.UpSort sort, Transform at)
    {
        GameObject obj = GetIdle(PowerUpPrefab);
        obj.transform.position = at.position;
        obj.SetActive(true);
        obj.GetComponent<PowerUpControl>().SetPowerSort(sort);
        return obj;
    }
}
