using UnityEngine;

/// <summary>
/// The bless fairy: flies to the hero when a bless starts and away when it ends.
/// </summary>
public class FairyControl : MonoBehaviour
{
    public Transform HeroSide;
    public Transform OutSide;

    public void MoveToHero()
    {
        FlyTo(HeroSide);
    }

    public void MoveToOut()
    {
        FlyTo(OutSide);
    }

    void FlyTo(Transform target)
    {
        iTween.Stop(gameObject);
        iTween.MoveTo(gameObject, iTween.Hash("x", target.position.x, "y", target.position.y, "time", 1f, "easetype", iTween.EaseType.easeInOutQuad));
    }
}
