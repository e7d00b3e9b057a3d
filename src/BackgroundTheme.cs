using UnityEngine;

public class BackgroundTheme : MonoBehaviour
{
    public enum EffectType
    {
        none,
        Rain,
        Snow,
        Thunder,
        Shine,
        Fire,
    }

    public Sprite[] Walls;
    public Sprite[] Fences;
    public Sprite[] LandScape;
    public Sprite[] Sky;

    public EffectType effectType;

    public bool noSky = false;
    public bool noWall = false;
    public bool noFence = false;

    public Color LightColor;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
