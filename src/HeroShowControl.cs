/*
 * Shows the hero in the accessory view using the current equipment's sprites, plus a text of the
 * hero's stats. On enable it draws both. It also subscribes so the stats redraw when accessory
 * equips change and the hero hides while a popup is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroShowControl : MonoBehaviour {

	public SpriteRenderer[] HeroOriginSprites;
	public Text HeroEquipText;
	public Text HeroExplain;
	EquipData.EquipType equipType;
	public GameObject HeroPostion;
	public static HeroShowControl current;

	void Awake(){
		current = this;
	}

	void OnEnable(){
		SetHeroOrigin ();
		SetHeroText ();
		AccessoryExplain.accessoryEquipChangeEvent += SetHeroText;
		PopUpControl.popUpShowEvent += ShowHero;
	}

	void OnDisable(){
		AccessoryExplain.accessoryEquipChangeEvent -= SetHeroText;
		PopUpControl.popUpShowEvent -= ShowHero;
	}

	void ShowHero(bool show){
		// The hero is hidden while a popup is shown and visible otherwise.
		HeroPostion.SetActive(!show);
	}

	public void SetHeroOrigin(){
		equipType = EquipData.Instance.getCurrentEquip ();
		Sprite[] heroSprites = EquipData.Instance.getHeroSprites (equipType);
		for (int i = 0; i < HeroOriginSprites.Length; i++) {
			SpriteRenderer item = HeroOriginSprites [i];
			Sprite sprite = null;

			// Renderers 5 and 6 both use sprite 5 and renderer 7 uses sprite 6; every other
			// renderer uses the sprite at its own index.
			if (i == 6) {
				sprite = heroSprites [5];
			} else if (i == 7) {
				sprite = heroSprites [6];
			} else {
				sprite = heroSprites [i];
			}

			item.sprite = sprite;
		}
		string equipName = EquipText.EquipName(equipType);
		string heroText = string.Format (UpgradeText.GetUpgradeText (UpgradeText.UpgradeTextSort.HeroEquip), equipName);
		HeroEquipText.text = heroText;

		SetHeroText ();
	}

	public void SetHeroText(){
		long attackPoint = HeroControl.current.AttackPoint;
		long heroHp = HeroControl.current.HP;
		float speed = HeroControl.current.AttackSpeed;
		// For example, a speed of 1.25 shows as 25; the cast drops any fraction.
		int speedPer = (int)((speed - 1f) * 100f);
		float criticalRate = HeroControl.current.CriticalRate; 
		float criticalDmg = HeroControl.current.criticalDmg; 
		// For example, a criticalDmg of 1.2 gives 20 + 150 = 170.
		int criticalDmgPer = (int)((criticalDmg - 1f) * 100f) + 150;
		int recover = HeroControl.current.RecoverPerSecAmount; 
		string msg = string.Format (AccessoryText.GetText(AccessoryText.AccessoryTextEnum.heroSetting), 
			attackPoint, 
			heroHp, 
			speedPer,
			criticalRate,
			criticalDmgPer,
			recover);
		HeroExplain.text = msg;
	}


}
