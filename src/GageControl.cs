/*
 * Shows a unit's hit points as a scaled bar, a Slider and an optional radial Image, all driven by
 * the ratio currentHp / HP. Callers set HP and currentHp, then call SetHpGage to reset to full or
 * reduceGage after damage. reduceGage raises DieEvent for enemies, or HeroDown for heroes, when
 * hit points reach zero.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GageControl : MonoBehaviour
{

    public enum GageType
    {
        Hero,
        Enemy
    }
    [HideInInspector]
    public long HP;
    public Transform HpGage;

    public delegate void gageEvent();
   
    public static event gageEvent DieEvent;
    public static event gageEvent HeroDown;

    [HideInInspector]
    public long currentHp;

    public Slider GageSlider;

    public ShadowText HpLabel;

    public Image GageCircle;

    public GageType type;

    /// <summary>
    /// Bar x scale at full HP; it matches the 7 that SetHpGage sets.
    /// </summary>
    [HideInInspector]
    private float fullHp =7;

    public virtual void Awake()
    {
    }

    public void SetHpGage()
    {
        var localScale = new Vector3(7, 1, 1);
        HpGage.localScale = localScale;
        GageSlider.value = 1;
        if (GageCircle != null)
        {
            GageCircle.fillAmount = 1;
        }
        SetText();
    }


    void SetText()
    {
        HpLabel.text = currentHp.ToString() + " / " + HP.ToString();
    }

    public void HealGage()
    {
        gageSetting();
    }


    public void reduceGage()
    {
        // Clamps overkill to zero and raises the event on every call made at zero, not just the
        // first.
        if (currentHp <= 0)
        {
            currentHp = 0;

            if (type == GageType.Enemy && DieEvent != null)
            {
                DieEvent();
            }
            if (type == GageType.Hero && HeroDown != null)
            {
                HeroDown();
            }
        }

        gageSetting();

        shakeGage();
    }

    private void gageSetting()
    {
        // Example: HP 200 and currentHp 50 give an x scale of 1.75 and a slider value of 0.25. HP
        // must be nonzero for the ratio.
        float nowScaleDate = fullHp * ((float)currentHp / (float)HP);
        var localScale = HpGage.localScale;
        localScale.x = nowScaleDate;
        HpGage.localScale = localScale;

        float slevalue = (float)currentHp / (float)HP;
        GageSlider.value = slevalue;
        if (GageCircle != null)
        {
            GageCircle.fillAmount= slevalue;
        }
        SetText();
    }

    public void shakeGage()
    {
        iTween.ShakePosition(GageSlider.gameObject, iTween.Hash("x", 0.03f, "y", 0.03f, "time", 0.3f));
        if (GageCircle != null)
        {
            iTween.ShakePosition(GageCircle.gameObject, iTween.Hash("x", 0.03f, "y", 0.03f, "time", 0.3f));
        }
    }
}
