/*
 * One parallax layer. MoveNextScroll tweens it left with iTween, and the other methods tint or
 * swap the sprites of every child renderer; the renderers are collected once, on first use.
 */
using System.Collections;
using UnityEngine;

public class BackgroundScroll : MonoBehaviour
{
    /// <summary>
    /// Running target x; each call subtracts its distance, so moves add up instead of starting
    /// again from zero.
    /// </summary>
    float distanceVal = 0f;
    public bool isWall = false;

    [HideInInspector]
    public Sprite[] WallImages;

    SpriteRenderer[] Walls;

    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void MakeWalls()
    {
        if (Walls==null || Walls.Length==0)
        {
            Walls = this.gameObject.GetComponentsInChildren<SpriteRenderer>();
        }
    }

    public void ChangeColor(Color l_color)
    {
        MakeWalls();
        int wallCount = Walls.Length;
        for (int i=0;i<wallCount;i++)
        {
            SpriteRenderer rn = Walls[i];
            rn.color = l_color;
        }
    }

    /// <summary>
    /// Keeps imgs for later SetEnable(true) calls, which need this called first with a non-empty
    /// array, and gives each child a random sprite from it.
    /// </summary>
    public void ChangeWall(Sprite[] imgs, Color l_color)
    {
        WallImages = imgs;
        MakeWalls();
        int wallCount = Walls.Length;
        for (int i = 0; i < wallCount; i++)
        {
            SpriteRenderer rn = Walls[i];
            int rand = Random.Range(0, WallImages.Length);
            rn.sprite = WallImages[rand];
            rn.color = l_color;
        }
    }

    public void SetEnable(bool enable)
    {
        MakeWalls();
        int wallCount = Walls.Length;
        for (int i = 0; i < wallCount; i++)
        {
            SpriteRenderer rn = Walls[i];
            if (enable)
            {
                int rand = Random.Range(0, WallImages.Length);
                rn.sprite = WallImages[rand];
            }
            else
            {
                rn.sprite = null;
            }
            
        }
    }

    public void MoveNextScroll(float distance,float speed)
    {
        distanceVal -= distance;
        Hashtable param = new Hashtable();
        param.Add("x", distanceVal);
        // speed is the tween duration in seconds, with an ease-out-quint move along local x.
        param.Add("time", speed);
        param.Add("islocal", true);
        param.Add("easetype", iTween.EaseType.easeOutQuint);
        iTween.MoveTo(gameObject, param);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
