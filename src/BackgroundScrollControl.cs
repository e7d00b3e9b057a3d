/*
 * Runs the layered background. ScrollBackground moves five layers by different distances for
 * parallax, and the theme changes every ten stages. On an enemy-down event, StageChange shows the
 * transition image for 3 s and calls WallChange after 1.1 s, which restyles the layers through
 * changeBackgrounds. CurrentWallSetting sets the theme for the current stage directly. Timed steps
 * run through Invoke by method name, so those names must match the strings.
 */
using System;
using UnityEngine;

public class BackgroundScrollControl : MonoBehaviour
{
    public BackgroundScroll FloorScroll;
    public BackgroundScroll WallScroll;
    public BackgroundScroll FenceScroll;
    public BackgroundScroll LandScroll;
    public BackgroundScroll SkyScroll;

    public GameObject StageImageChangeData;

    bool ScrollStart = false;

    [HideInInspector]
    public float speed = 0f;

    public GameObject FloorObject;
    SpriteRenderer[] FloorSprites;

    public Transform EffectObject;
    public GameObject[] Effects;

    public GameObject ThemeObject;
    BackgroundTheme[] Themes;
    public BackgroundTheme TournamentTheme;
    public SpriteRenderer[] FloorObjects;

    public Sprite NomalFloor;
    public Sprite TournamentFloor;

    private void Awake()
    {
        FloorSprites = FloorObject.GetComponentsInChildren<SpriteRenderer>();
        // Themes follow the child order under ThemeObject, and that order is the theme index in
        // changeBackgrounds.
        Themes = ThemeObject.GetComponentsInChildren<BackgroundTheme>();
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void GetTheme()
    {
    }

    public void ScrollBackground()
    {
        // Near layers travel farther in the same 2.5 s: 3 for floor and fence, 2 for walls, 0.5
        // for land, 0.25 for sky.
        FloorScroll.MoveNextScroll(3f, 2.5f);
        FenceScroll.MoveNextScroll(3f, 2.5f);
        WallScroll.MoveNextScroll(2f, 2.5f);
        LandScroll.MoveNextScroll(0.5f, 2.5f);
        SkyScroll.MoveNextScroll(0.25f, 2.5f);
    }

    void OnEnable()
    {
        EnemyControl.enemyDownEvent += StageChange;
    }

    void OnDisable()
    {
        EnemyControl.enemyDownEvent -= StageChange;
        
    }
    public void StageChangeAction()
    {
        StageImageChangeData.SetActive(true);
        Invoke("GCCollect", 1.5f);
        Invoke("deactiveStageImageChange", 3f);
    }

    void GCCollect()
    {
        GC.Collect();
    }

    public void StageChange()
    {
        // At stage 1000 the transition is skipped until the ending has been shown.
        if (GameData.CurrentStage==1000 && !TutorialChat.EndingShowed)
        {
            return;
        }
        StageImageChangeData.SetActive(true);
        Invoke("deactiveStageImageChange", 3f);

        Invoke("WallChange", 1.1f);
    }

    public void CurrentWallSetting()
    {
        int stage = GameData.CurrentStage;
        int wallcount = 0;

        // Ten stages per theme: stages 1 to 10 use theme 0, 11 to 20 use theme 1, and stage 25
        // uses theme 2.
        if (stage > 10)
        {
            wallcount = (stage-1) / 10;
        }
        changeBackgrounds(wallcount);
    }

    public void WallChange()
    {
        int stage = GameData.CurrentStage;

        // Only multiples of ten switch theme, to stage / 10: stage 30 gives theme 3, and stage 31
        // keeps the current one.
        if (stage % 10 == 0)
        {
            int wallcount = stage / 10;
            changeBackgrounds(wallcount);
        }
    }

    public void ChangeTournamentBackground()
    {
        changeBackgrounds(0);
    }

    void changeBackgrounds(int back)
    {
        // Indexes from 100 up wrap, so 123 uses theme 23; Themes needs an entry for every index
        // reached.
        if (back>=100)
        {
            back = back % 100;
        }
        EffectObject.localPosition = Vector3.zero;
        BackgroundTheme theme = Themes[back];
        Sprite FloorImg = NomalFloor;
        // During a tournament, its own theme and floor sprite replace the chosen ones.
        if (TournamentData.NowTournament)
        {
            theme = TournamentTheme;
            FloorImg = TournamentFloor;
        }
        for (int i=0;i<FloorObjects.Length;i++)
        {
            SpriteRenderer floorImg = FloorObjects[i];
            floorImg.sprite = FloorImg;
        }
        Color lightColor = theme.LightColor;
        if (theme.noSky)
        {
            SkyScroll.SetEnable(false);
        }
        else
        {
            // The sky is always drawn untinted; walls, fences, land and floor take the theme's
            // light colour.
            SkyScroll.ChangeWall(theme.Sky, Color.white);
            SkyScroll.SetEnable(true);
        }
        if (theme.noWall)
        {
            WallScroll.SetEnable(false);
        }
        else
        {
            WallScroll.ChangeWall(theme.Walls, lightColor);
            WallScroll.SetEnable(true);
        }
        if (theme.noFence)
        {
            FenceScroll.SetEnable(false);
        }
        else
        {
            FenceScroll.ChangeWall(theme.Fences, lightColor);
            FenceScroll.SetEnable(true);
        }
        LandScroll.ChangeWall(theme.LandScape, lightColor);
        for (int i = 0; i < FloorSprites.Length; i++)
        {
            SpriteRenderer rn = FloorSprites[i];
            rn.color = lightColor;
        }
        BackgroundTheme.EffectType effect = theme.effectType;
        // EffectType none is 0 and maps to -1, which turns every effect object off; Rain maps to
        // Effects[0], Snow to Effects[1], and so on.
        int effectCount = (int)effect - 1;
        for (int i = 0; i < Effects.Length; i++)
        {
            GameObject eff = Effects[i];
            if (i == effectCount)
            {
                eff.SetActive(true);
            }
            else
            {
                eff.SetActive(false);
            }
        }
        
    }

    void HeroDied()
    {
    }

    void deactiveStageImageChange()
    {
        StageImageChangeData.SetActive(false);
    }

}
