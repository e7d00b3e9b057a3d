/*
 * Shows a popup panel that describes one pet and lets the player spend time stones to raise its
 * level. SetExplain fills the panel and stores the pet sort, the upgrade cost and the max-level
 * flag. UpgradeBtn and Upgrade read that stored state, so SetExplain must run before an upgrade is
 * offered. Upgrade checks the balance again after the confirmation popup, raises the level,
 * charges the cost and calls SetExplain to refresh. ShowExplainView scales the panel in or out
 * with a tween and deactivates it after the shrink.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetExplainView : MonoBehaviour {

	public Image PetImage;
	public Text PetNameText;
	public Text PetExplainText;
	public Text PetEffectText;
	public Text AmountText;
	public Text LvUpText;
	public Text CloseText;
	
	public GameObject ExplainObject;

	/// <summary>
	/// Cost of the next level, set by SetExplain only while the pet is below the maximum;
	/// UpgradeBtn and Upgrade compare it with the current stone balance.
	/// </summary>
	private int UpgradeCost;
	private PetData.PetSort petSort;

	public Animator UpgradeAnim;
	/// <summary>
	/// Set by SetExplain; while it is true UpgradeBtn does nothing, matching the hidden button
	/// area.
	/// </summary>
	private bool isMaxLv;
	public Text MaxLvText;
	public GameObject BtnContext;

	void Start () {
		LvUpText.text = UpgradeText.GetUpgradeText(UpgradeText.UpgradeTextSort.LvUp);
		CloseText.text = LocalizedString.val(LocalizedString.TextKey.Close);
	}

	public void ShowExplainView(bool show){
		Vector3 size = Vector3.zero;
		if (show) {
			// A hide still pending from a close just before must not deactivate the reopened view.
			CancelInvoke ("Deactive");
			ExplainObject.SetActive(true);
			size = Vector3.one;
		}

		// Stopping any running tween first keeps an open and a close issued close together from
		// fighting over the scale.
		iTween.Stop(ExplainObject);
		iTween.ScaleTo(ExplainObject, iTween.Hash("scale", size, "time", 0.2f, "easetype", iTween.EaseType.easeOutExpo));
		
		if (!show) {
			// The delay is 0.3 s, longer than the 0.2 s shrink, so the panel is deactivated only
			// after the tween has finished.
			Invoke ("Deactive", 0.3f);
		}
	}

	void Deactive(){
		ExplainObject.SetActive(false);
	}

	public void Close(){
		ShowExplainView(false);
		PetControl.current.SetPetEquipCells();
	}

	public void SetExplain(PetData.PetSort sort){
		petSort = sort;

		//목록에서 이미지/레벨 받아오기
		PetImage.sprite = PetControl.current.PetImages[(int)sort-1];
		// The shown level and the max-level check use GetPetLvWithAccessory, while Upgrade
		// increments the value from GetPetLv.
		int lv = PetData.GetPetLvWithAccessory(sort);
		PetNameText.text = TextParser.AppendString(PetText.GetPetName(sort)," Lv.",lv.ToString());

		//펫 이름 + "EX"의 로컬라이즈 텍스트를 받아와서 표시
		string ExText = TextParser.AppendString(sort.ToString(),"EX");
		PetExplainText.text = PetText.GetPetText(ExText);

		//효과 가져오기
		//현재 효과
		float effect = PetData.GetPetEffect(sort);
		//다음 레벨 효과
		float nextEffect = PetData.GetPetNextEffect(sort);

		//펫 이름 + "Effect"의 로컬라이즈 텍스트로 효과 출력
		string effectText = TextParser.AppendString(sort.ToString(),"Effect");

		int maxLv = PetData.petMaxLv;
		if (lv < maxLv) {

			isMaxLv = false;

			//펫 이름 + "Effect"의 로컬라이즈 텍스트 + 다음 레벨 효과 텍스트
			string nextEffectText = LocalizedString.val(LocalizedString.TextKey.NextEffect);
			// Knight and Skiny use a different next-effect template key.
			if (sort == PetData.PetSort.Knight || sort == PetData.PetSort.Skiny) {
				nextEffectText = LocalizedString.val(LocalizedString.TextKey.NextEffectInt);
			}
			string executeText = TextParser.AppendString(PetText.GetPetText(effectText),"\n",nextEffectText);
			// Both effects are truncated toward zero before formatting, so 12.7 and 15.2 are
			// passed as 12 and 15.
			string effectExecute = string.Format(executeText, (int)effect, (int)nextEffect);
			PetEffectText.text = effectExecute;

			//다음 레벨을 위해 필요한 자원
			UpgradeCost = PetData.UpgradeAmount(sort);
			AmountText.text = UpgradeCost.ToString();

			MaxLvText.gameObject.SetActive(false);
			BtnContext.SetActive(true);

		} else {
			isMaxLv = true;
			//펫 이름 + "Effect"의 로컬라이즈 텍스트로 효과 출력
			MaxLvText.gameObject.SetActive(true);
			BtnContext.SetActive(false);

			// At the maximum only the current effect is passed to the template.
			string effectExecute = string.Format(PetText.GetPetText(effectText), (int)effect);
			PetEffectText.text = effectExecute;
			MaxLvText.text = LocalizedString.val(LocalizedString.TextKey.MaxLv);
		}
	}

	public void UpgradeBtn(){
		if (!isMaxLv) {
			int TimeStone = ItemData.TimeStoneAmount;
			// This check picks between confirmation and the not-enough popup; Upgrade checks again
			// when it runs, after the player has answered.
			if (UpgradeCost <= TimeStone) {
				string PopupText = string.Format(PetText.GetPetText(PetText.petTextSort.UpgradePet), PetText.GetPetName(petSort), UpgradeCost);
				// Upgrade runs only through the popup callback, after the player confirms.
				PopUpControl.Show(string.Empty, PopupText, LocalizedString.val(LocalizedString.TextKey.No), LocalizedString.val(LocalizedString.TextKey.Yes), null, () => Upgrade());
			} else {
				PopUpControl.NotEnoughTimeStone();
			}
		}
	}

	void Upgrade(){
		int TimeStone = ItemData.TimeStoneAmount;
		if (UpgradeCost <= TimeStone) {
			SoundControl.PowerUp();
			UpgradeAnim.SetTrigger("upgrade");
			Invoke("animEnd", 0.25f);
			//펫 레벨업
			int petLv = PetData.GetPetLv(petSort);
			// The level rises by one before the stones are taken; SetExplain then reloads the
			// text, the cost and the max-level flag for the new level.
			PetData.SetPetLv(petSort, petLv+1);
			//시간석 줄이기
			ItemData.ReduceTimeStone(UpgradeCost);

			SetExplain(petSort);
			// The dragon control may be absent, hence the null check before its damage is
			// recomputed.
			if (PetDragonControl.current != null) {
				PetDragonControl.current.SetDmg();
			}

		} else {
			PopUpControl.NotEnoughTimeStone();
		}
	}


}
