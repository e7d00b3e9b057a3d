/*
 * Plays the hero's equipment change when EquipUpgradeCell raises newEquipShow, and commits the
 * change at the end. SetHeroNewEquip shows the mirror hero, shakes it and loads the new sprites. A
 * chain of Invoke calls then runs ChangeComplete after 4 seconds, EndEffect 2 seconds later and
 * Deactive 2 seconds after that. Only Deactive stores the new equipment in EquipData and raises
 * newEquipMake, which EquipUpgradeCell uses to finish its upgrade.
 */
using UnityEngine;

public class HeroTypeSetting : MonoBehaviour
{

    public SpriteRenderer[] HeroSprites;
    public SpriteRenderer[] HeroOriginSprites;
    public Animator HeroAnim;
    public GameObject HeroObjects;
    public GameObject HeroOrigin;
    public GameObject HeroMirror;

    public EquipData.EquipType equipType;

    public GameObject newEquipObject;
    public Animator EquipAnim;

    public static event EquipMakeEvent newEquipMake;

    void OnEnable()
    {
        EquipUpgradeCell.newEquipShow += SetHeroNewEquip;
    }

    void OnDisable()
    {
        EquipUpgradeCell.newEquipShow -= SetHeroNewEquip;
    }

    void SetHeroOrigin()
    {
        Sprite[] spList = EquipData.Instance.getHeroSprites(equipType);
        for (int i = 0; i < HeroOriginSprites.Length; i++)
        {
            SpriteRenderer sr = HeroOriginSprites[i];
            Sprite current = null;
            // Renderer slots 6 and 7 take the Shoes and Weapon sprites, and every other slot uses
            // the sprite at its own index.
            if (i == 6)
            {
                current = spList[(int)HeroSprite.Shoes];
            }
            else if (i == 7)
            {
                current = spList[(int)HeroSprite.Weapon];
            }
            else
            {
                current = spList[i];
            }
            sr.sprite = current;
        }
    }

    void SetHeroNewEquip(EquipData.EquipType equip)
    {
        newEquipObject.SetActive(true);
        EquipAnim.SetTrigger("NewEquipShow");

        HeroOrigin.SetActive(false);
        HeroMirror.SetActive(true);
        // The new type is kept here for the whole timed chain and is only written to EquipData in
        // Deactive.
        equipType = equip;
        // Stops any running tweens on the hero before starting the 4-second shake.
        iTween.Stop(HeroObjects);
        iTween.ShakePosition(HeroObjects, iTween.Hash("x", 0.1f, "time", 4f));
        SetHeroType(Color.white);
        SetHeroOrigin();

        Invoke("ChangeComplete", 4f);


    }

    void ChangeComplete()
    {
        HeroOrigin.SetActive(true);
        HeroMirror.SetActive(false);
        SoundControl.Attack();
        HeroAnim.SetTrigger("Attack1");
        Invoke("EndEffect", 2f);
    }

    void EndEffect()
    {
        EquipAnim.SetTrigger("NewEquip");
        Invoke("Deactive", 2f);
        ChatControl.EquipChatFire(equipType);
    }
    void Deactive()
    {
        newEquipObject.SetActive(false);
        EquipData.Instance.SetCurrentEquip(equipType);
        SoundControl.EquipUp();

        if (newEquipMake != null)
        {
            newEquipMake();
        }
    }


    /// <summary>
    /// Public so other callers can tint the set; SetHeroNewEquip passes white.
    /// </summary>
    public void SetHeroType(Color equipColor)
    {
        Sprite[] spList = EquipData.Instance.getHeroSprites(equipType);
        for (int i = 0; i < HeroSprites.Length; i++)
        {
            SpriteRenderer sr = HeroSprites[i];
            Sprite current = null;
            if (i == 6)
            {
                current = spList[(int)HeroSprite.Shoes];
            }
            else if (i == 7)
            {
                current = spList[(int)HeroSprite.Weapon];
            }
            else
            {
                current = spList[i];
            }
            sr.sprite = current;
            sr.color = equipColor;
        }
    }
    public delegate void EquipMakeEvent();

}
