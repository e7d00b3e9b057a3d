/*
 * One shop-list cell for one manager costume. SetCell works out the cell's status from saved data
 * (worn, owned, or buyable), then fills the sprite preview, the level label and the effect text,
 * and finally calls SetBtnText to switch the buttons to match. The button handlers spend boss
 * tickets from TournamentData only after a confirm popup, and they check the balance again inside
 * the confirm callback. Afterward they refresh this cell, or every cell through
 * ManagerCostumeScrollView.current. Equipping writes ManagerCostumeData.currentCostume, redraws
 * the manager through ManagerCostumeControl.current, and arms a one-shot chat for the next
 * manager-change event.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerCostumeCell : MonoBehaviour {

	/// <summary>
	/// hidden is set only when SetCell is called with hidden true, and the cell's GameObject is
	/// then deactivated.
	/// </summary>
	public enum MC_CellStatus { unEquip, nowEquip, canBuy, hidden };

	public SpriteRenderer Head;
	public SpriteRenderer Body;
	public SpriteRenderer RightArm;
	public SpriteRenderer LeftArm;
	public SpriteRenderer Leg1;
	public SpriteRenderer Leg2;

	public Text CostumeName;
	public Text BtnText;
	public Text EffectText;
	public Text CostText;

	public Color NomalColor;
	public Color EquipeColor;
	public Image BtnImg;

	public GameObject EquipBtn;
	public GameObject BuyUpgradeBtn;
	public GameObject UpIcon;

	/// <summary>
	/// Decides which buttons SetBtnText shows and which branch of BuyPutOnBtnClicked runs.
	/// </summary>
	public MC_CellStatus status;

	public ManagerCostumeData.ManagerCostume currentCostume;
	/// <summary>
	/// The saved level is 0-based and is shown to the player as costumeLv + 1.
	/// </summary>
	int costumeLv = 0;
	/// <summary>
	/// Cost to raise costumeLv by one, taken from the upgrade table when SetCell runs.
	/// </summary>
	int costumeUpgradeAmount = 0;

	/// <summary>
	/// Read from the price table on every access, so it always follows currentCostume.
	/// </summary>
	public int CostumeCost{
		get{
			return ManagerCostumeData.GetCostumePrice(currentCostume);
		}
	}
		

	public void SetCell(ManagerCostumeData.ManagerCostume costume,bool hidden){

		// Returns early, so currentCostume and the texts keep whatever an earlier call set.
		if (hidden) {
			status = MC_CellStatus.hidden;
			this.gameObject.SetActive (false);
			return;
		} else {
			this.gameObject.SetActive (true);
		}

		currentCostume = costume;

		// The worn check comes before the ownership check, so the worn costume shows as nowEquip
		// and never as unEquip.
		if (currentCostume == ManagerCostumeData.currentCostume) {
			status = MC_CellStatus.nowEquip;
			BtnImg.color = EquipeColor;
		} else {
			BtnImg.color = NomalColor;
			if (ManagerCostumeData.CheckPurchasedCostume (costume))
				status = MC_CellStatus.unEquip;
			else
				status = MC_CellStatus.canBuy;
		}

		// Array order is face, body, right arm, left arm, leg; slot 4 is used for both legs.
		Sprite[] spr = ManagerCostumeControl.current.GetHeadAndBodySprites (currentCostume);
		Head.sprite = spr [0];
		Body.sprite = spr [1];
		RightArm.sprite = spr [2];
		LeftArm.sprite = spr [3];
		Leg1.sprite = spr [4];
		Leg2.sprite = spr [4];

		costumeLv = ManagerCostumeData.CustumeLv (currentCostume);
		// Example: a stored level of 3 gives an upgrade cost of 500 tickets.
		costumeUpgradeAmount = ManagerCostumeData.CostumeUpgradeCost (costumeLv);

		// 최대 레벨 체크
		if (costumeLv+1 < ManagerCostumeData.maxLv) {
			// The upgrade button shows only while costumeLv + 1 < maxLv. With maxLv at 20 that
			// means stored levels 0 through 18, displayed as Lv.1 to Lv.19.
			BuyUpgradeBtn.SetActive (true);
		} else {
			BuyUpgradeBtn.SetActive (false);
		}

		// The display level is 1-based, so a stored level of 0 reads "Lv.1".
		CostumeName.text = string.Format(ManagerCostumeText.CostumeName(currentCostume) + " Lv.{0}", costumeLv + 1);
		// Rates are fractions, scaled here to percent. At stored level 2, dragonRate is 0.03 * 3 =
		// 0.09, shown as 9, and dragonEffect is 2.0 * 3 = 6, shown as 600.
		float dragonRate = ManagerCostumeData.dragonRate (currentCostume) * 100;
		float dragonEffect = ManagerCostumeData.dragonEffect (currentCostume) * 100;
		float fairyRate = ManagerCostumeData.fairyRate (currentCostume) * 100;
		float fairyEffect = ManagerCostumeData.fairyEffect (currentCostume) * 100;
		int fingerEffect = ManagerCostumeData.fingerEffect (currentCostume);		

		string drRate = string.Format(ManagerCostumeText.getStr(ManagerCostumeText.MCText.dragonCriticalRate),dragonRate);
		string drEffect = string.Format(ManagerCostumeText.getStr(ManagerCostumeText.MCText.dragonCriticalEffect),dragonEffect);
		string faRate = string.Format(ManagerCostumeText.getStr(ManagerCostumeText.MCText.fairyCriticalRate),fairyRate);
		string faEffect = string.Format(ManagerCostumeText.getStr(ManagerCostumeText.MCText.fariyCriticalEffect),fairyEffect);
		string fiEffect = string.Format(ManagerCostumeText.getStr(ManagerCostumeText.MCText.fingerProtectEffect),fingerEffect);
		// The five effect lines are joined with newlines into one text block.
		string effects = drRate + "\n" + drEffect + "\n" + faRate + "\n" + faEffect + "\n" + fiEffect;
		EffectText.text = effects;

		SetBtnText ();
	}	

	/// <summary>
	/// Each status is checked in its own separate if. canBuy hides the equip button and shows the
	/// purchase price. unEquip and nowEquip show the upgrade cost instead. The hidden branch leaves
	/// EquipBtn and CostText as they were.
	/// </summary>
	void SetBtnText(){
		
		if (status == MC_CellStatus.unEquip) {			
			UpIcon.SetActive (true);
			BtnText.gameObject.SetActive (true);
			EquipBtn.SetActive (true);
			CostText.text = costumeUpgradeAmount.ToString ();
			BtnText.text = ManagerCostumeText.getStr (ManagerCostumeText.MCText.equip);
		}

		if (status == MC_CellStatus.nowEquip) {			
			UpIcon.SetActive (true);
			BtnText.gameObject.SetActive (true);
			EquipBtn.SetActive (true);
			CostText.text = costumeUpgradeAmount.ToString ();
			BtnText.text = ManagerCostumeText.getStr (ManagerCostumeText.MCText.nowEquip);
		}

		if (status == MC_CellStatus.canBuy) {			
			UpIcon.SetActive (false);
			BtnText.gameObject.SetActive (false);			
			CostText.text = CostumeCost.ToString ();
			EquipBtn.SetActive (false);
		}

		if (status == MC_CellStatus.hidden) {			
			UpIcon.SetActive (false);
			BtnText.gameObject.SetActive (false);
			BtnText.text = string.Empty;
		}		
	}


	public void BuyPutOnBtnClicked(){

		// The balance is read once here for the quick check; each confirm callback reads
		// TournamentData.BossTicket again before spending.
		int currentBossTiket = (int)TournamentData.BossTicket;
		if (status == MC_CellStatus.canBuy) {
			if (CostumeCost> currentBossTiket) {				
				PopUpControl.Show (string.Empty, ManagerCostumeText.getStr (ManagerCostumeText.MCText.notEnoughBossTicket), LocalizedString.val (LocalizedString.TextKey.OK), null);
			} else {
				string msg = string.Format(ManagerCostumeText.getStr(ManagerCostumeText.MCText.purchaseCostume),ManagerCostumeText.CostumeName(currentCostume),CostumeCost);
				PopUpControl.Show (string.Empty, msg, LocalizedString.val (LocalizedString.TextKey.No), LocalizedString.val (LocalizedString.TextKey.Yes), null, () => {
					// Checked again because the balance may have changed while the popup was open.
					if (CostumeCost <= (int)TournamentData.BossTicket) {
						//구매
						SoundControl.Heal ();
						int currentTicket = (int)TournamentData.BossTicket;
						TournamentData.BossTicket = currentTicket - CostumeCost;

						// Shows the live count after the cost.
						ManagerCostumeScrollView.current.setTicketCount((int)TournamentData.BossTicket);

						// Adds the costume to the saved owned list; the callback then redraws
						// every cell, which also re-runs SetCell on this one.
						ManagerCostumeData.PurchaseCostume (currentCostume, () => {
							ManagerCostumeScrollView.current.SetCells();
						});				
						status = MC_CellStatus.unEquip;
					} else {
						PopUpControl.Show (string.Empty, ManagerCostumeText.getStr (ManagerCostumeText.MCText.notEnoughBossTicket), LocalizedString.val (LocalizedString.TextKey.OK), null);
					}
				});				
			}
		}

		// Upgrade path, for both owned and worn costumes.
		if (status == MC_CellStatus.nowEquip || status == MC_CellStatus.unEquip) {			
			if (costumeUpgradeAmount > currentBossTiket) {				
				PopUpControl.Show (string.Empty, ManagerCostumeText.getStr (ManagerCostumeText.MCText.notEnoughBossTicket), LocalizedString.val (LocalizedString.TextKey.OK),  null);
			} else {
				string msg = string.Format(ManagerCostumeText.getStr(ManagerCostumeText.MCText.upgradeCostume),ManagerCostumeText.CostumeName(currentCostume),costumeUpgradeAmount);
				PopUpControl.Show (string.Empty, msg, LocalizedString.val (LocalizedString.TextKey.No), LocalizedString.val (LocalizedString.TextKey.Yes), null, () => {
					if(costumeUpgradeAmount <= (int)TournamentData.BossTicket){						
						SoundControl .Heal();
						int currentTicket = (int)TournamentData.BossTicket;
						// Example: at stored level 3 this takes 500 tickets, and the next upgrade
						// will cost 700.
						TournamentData.BossTicket = currentTicket -costumeUpgradeAmount;

						ManagerCostumeScrollView.current.setTicketCount((int)TournamentData.BossTicket);
						// 레벨업 처리
						costumeLv ++;
						// SetCustumeLv saves the level only if it is below maxLv. SetCell then
						// reads the level back from the save, so the label matches what was
						// stored.
						ManagerCostumeData.SetCustumeLv(currentCostume,costumeLv);
						SetCell(this.currentCostume,false);
					}else{						
						PopUpControl.Show (string.Empty, ManagerCostumeText.getStr (ManagerCostumeText.MCText.notEnoughBossTicket), LocalizedString.val (LocalizedString.TextKey.OK), null);
					}
				});
			}
		}
		
		
	}

	/// <summary>
	/// Acts only on an owned costume that is not being worn.
	/// </summary>
	public void PutOnBtnClicked(){
		
		if (status == MC_CellStatus.unEquip) {			
			string msg = string.Format (ManagerCostumeText.getStr (ManagerCostumeText.MCText.putOnCostume), ManagerCostumeText.CostumeName (currentCostume));
			PopUpControl.Show (string.Empty, msg, LocalizedString.val (LocalizedString.TextKey.No), LocalizedString.val (LocalizedString.TextKey.Yes), null, () => {
				// The setter saves the choice and recomputes the active effect values. The redraw
				// and change animation follow, then SetCells re-derives every status so the
				// costume worn before becomes unEquip, and costumeChange increments the saved
				// change counter.
				ManagerCostumeData.currentCostume = currentCostume;
				ManagerCostumeControl.current.setManagerCostume ();
				status = MC_CellStatus.nowEquip;
				ManagerCostumeScrollView.current.SetCells ();
				ManagerCostumeData.costumeChange();
				// Subscribes once per equip and ManagerChatFire unsubscribes itself, so the chat
				// fires only on the next manager change event, and only for the costume worn then.
				StageControl.mangerChangeEvent -=  ManagerChatFire;
				StageControl.mangerChangeEvent +=  ManagerChatFire;
			});			
		}
	}


	/// <summary>
	/// Does nothing for the nomal costume, or if a different costume has been put on since this
	/// handler was subscribed.
	/// </summary>
	void ManagerChatFire(){
		StageControl.mangerChangeEvent -=  ManagerChatFire;
		if(currentCostume != ManagerCostumeData.ManagerCostume.nomal && currentCostume == ManagerCostumeData.currentCostume)
			ChatControl.ManagerCostumeChatFire(currentCostume);
	}
}
