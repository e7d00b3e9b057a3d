/*
 * Edit-mode helper: ticking nowSetting lays out the FloorSetting children side by side, each
 * offset by the first one's tileSize, then clears the flag.
 */
using UnityEngine;


[ExecuteInEditMode]
public class BackgroundScrollSetting : MonoBehaviour
{
    public bool nowSetting = false;
    void Start()
    {
        
    }

    void setting()
    {
        FloorSetting[] Floors = gameObject.GetComponentsInChildren<FloorSetting>();
        FloorSetting tile = Floors[0];
        // tileSize is filled only when FloorSetting runs its own setting, so the floors must be
        // laid out first.
        float widthVal = tile.tileSize;
        Vector3 posChange = Vector3.zero;
        for (int i=0;i<Floors.Length;i++)
        {
            FloorSetting floor = Floors[i];
            posChange.x = widthVal * i;
            floor.transform.localPosition = posChange;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (nowSetting)
        {
            setting();
            nowSetting = false;
        }
    }
}
