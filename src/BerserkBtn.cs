/*
 * Runs a potion or berserk button with a cooldown. BtnClicked applies the effect for potionType,
 * sets restSec to the cooldown length and records startTime. It then calls findCoolTime, which
 * shows the timer label and starts an iTween fill from the elapsed fraction to 1 over restSec
 * seconds. Update derives the label from startTime each frame. The timeTravel event stops the
 * tween and sets the fill back to full.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BerserkBtn : MonoBehaviour {

	public Image BackImage;
	public HeroControl heroCon;

	/// <summary>
	/// Both HP potion kinds use the same formula; Berserk also subtracts the accessory cooldown
	/// reduction. The result is not clamped at zero.
	/// </summary>
	private int cooltimeSec {
		get {
			int c = 0;

			if(potionType == PotionType.Berserk) {
				c = UpgradeData.DragonPotionCoolTime - TimeStoneData.DragonPotionReduceCoolTime - AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.dpCoolReduce);
			}

			if(potionType == PotionType.HpPotion1) {
				c = UpgradeData.PotionBasicCoolTime - TimeStoneData.PotionReduceCoolTime;
			}

			if(potionType == PotionType.HpPotion2) {
				c = UpgradeData.PotionBasicCoolTime - TimeStoneData.PotionReduceCoolTime;
			}

			return c;
		}
	}

	private bool nowCooltime = false;
	private int restSec = 0;
	private float displayRestSec = 0;

	public Text TimerLabel;
	public enum PotionType{Berserk, HpPotion1, HpPotion2};
	public PotionType potionType;

	void Start () {
		StageControl.timeTravel += SetDefalut;
		SetRestSec (0);
		findCoolTime ();
	}

	void OnDestroy () {
		StageControl.timeTravel -= SetDefalut;
	}

	void SetDefalut() {
		iTween.Stop (this.gameObject);
		UpdateImageFill (1f);
	}

	private void findCoolTime() {
		// The elapsed time reaches the full cooldown only when restSec is 0 or less, so at Start
		// (restSec 0) the button begins ready.
		int passedCoolTimeSec = cooltimeSec - restSec;
		if (passedCoolTimeSec >= cooltimeSec) {
			nowCooltime = false;
			TimerLabel.gameObject.SetActive (false);
			BackImage.fillAmount = 1f;
		}else {
			nowCooltime = true;
			TimerLabel.gameObject.SetActive (true);
			SetBtn();
		}
	}

	private IEnumerator CountDown() {
		
		while (restSec > 0) {
			roundedRestSeconds = Mathf.CeilToInt(restSec);
			displaySeconds = roundedRestSeconds % 60;
			displayMinutes = roundedRestSeconds / 60;
			
			TimerLabel.text = string.Format("{0:00}:{1:00}", displayMinutes, displaySeconds);
			
			restSec--;
			
			SetRestSec(restSec);
			
			yield return new WaitForSeconds(1);
		}
		
		if (restSec <= 0) {
			
			if(restSec < 0) {
				restSec = 0;
			}
			nowCooltime = false;
			SetRestSec(restSec);
		}
	}

	private void SetRestSec(int sec) {
		restSec = sec;
	}

	private void SetBtn() {
		// When called from BtnClicked, restSec equals cooltimeSec, so val is 0; for example, a 30
		// s cooldown tweens from 0 to 1 over 30 s.
		float val = (float)(cooltimeSec - restSec) / (float)cooltimeSec;
		
		iTween.Stop (this.gameObject);
		// The previous tween is stopped first so two fills never run at once; iTween calls
		// UpdateImageFill by name on each step.
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", val, "to", 1, "time", restSec, "onUpdate", "UpdateImageFill"));
	}

	private void UpdateImageFill (float val) {
		BackImage.fillAmount = val;
		
		// Exact equality matches the tween's final value of 1, which ends the cooldown and hides
		// the label.
		if (val == 1f) {
			nowCooltime = false;
			TimerLabel.gameObject.SetActive (false);
		}
	}

	private int roundedRestSeconds = 0;
	private int displaySeconds = 0;
	private int displayMinutes = 0;
	
	void Update () {

		if (nowCooltime) {
			// The remaining time comes from startTime rather than from decrementing restSec:
			// restSec 30 with 12.4 s elapsed gives 17.6, ceil 18, shown as "00:18".
			displayRestSec = restSec - (Time.time - startTime);
			roundedRestSeconds = Mathf.CeilToInt(displayRestSec);
			displaySeconds = roundedRestSeconds % 60;
			displayMinutes = roundedRestSeconds / 60;
			
			TimerLabel.text = string.Format("{0:00}:{1:00}", displayMinutes, displaySeconds);
			
			if (displayRestSec <= 0) {
				nowCooltime = false;
			}
		}
	}

	private float startTime;

	public void BtnClicked() {

		// Clicks are ignored during cooldown or while the hero is dead.
		if (!nowCooltime && !heroCon.Die) {
			if(potionType == PotionType.Berserk) {
				SoundControl.Berserk();
				heroCon.SetBerserker ();
			}
			
			if(potionType == PotionType.HpPotion1) {
				float rate = UpgradeData.PotionHealRate;
				// The accessory effect is added as a percentage: base rate 0.3 plus effect 10
				// gives 0.4, and the heal is HP times rate, truncated to long.
				rate += AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.hpPotionPer)*0.01f;
				long value = (long)(heroCon.HP * rate);
				Debug.Log("HealAmount : " + value);
				heroCon.HealHero(value);
			}

			if(potionType == PotionType.HpPotion2) {
				long value = (long)(heroCon.HP * UpgradeData.PotionHealRate);
				heroCon.HealHero(value);
			}

			// restSec must be set before findCoolTime, which reads it to decide the cooldown state
			// and the tween length.
			SetRestSec (cooltimeSec);
			startTime = Time.time;
			findCoolTime ();
		}
	}


}
