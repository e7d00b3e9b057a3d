using UnityEngine;
using DG.Tweening;

/// <summary>
/// Hero side of hit handling: takes damage, updates the gage, and plays a one second hit effect.
/// </summary>
public class HeroHitControl : MoveControl
{
    [HideInInspector]
    public bool Die = false;

    public GameObject HitEffect;

    protected override void Start()
    {
        base.Start();
    }

    public void SetHeroHpMax()
    {
        currentHp = HP;
        SetHpGage();
    }

    /// <summary>
    /// Subtracts before reduceGage, which clamps below zero and may raise HeroDown.
    /// </summary>
    public void Hit(long damage)
    {
        DevLog.Log = "Hit : " + damage;
        currentHp = currentHp - damage;
        reduceGage();
        HitEffect.SetActive(true);
        SoundControl.HeroHit();

        iTween.ShakePosition(this.gameObject, iTween.Hash("x", 0.1f, "time", .5f));
        // A new hit restarts the hide, so the effect stays on one second after the latest hit.
        CancelInvoke("deactiveHitEffect");
        Invoke("deactiveHitEffect", 1);
    }

    private void deactiveHitEffect()
    {
        HitEffect.SetActive(false);
    }

}
