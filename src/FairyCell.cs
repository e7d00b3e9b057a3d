/*
 * One shop cell in the fairy-stone panel whose behaviour is chosen by its type field: a blessing,
 * a gold exchange, a manager speed upgrade, a fairy reward upgrade, an extra-fairy upgrade, or one
 * of five real-money stone packs. SetCell reads game state, fills the labels and stores the stone
 * price in amount. UseBtnClicked later checks the balance against that stored price, asks for
 * confirmation in a popup, and on Yes spends the stones, applies the effect and calls SetCell
 * again so the labels show the new level. Stone packs instead hand a product ID to IAPControl. The
 * type must be set and SetCell run before a click, since amount and MaxLv are only filled there.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FairyCell : MonoBehaviour {
		/// <summary>
		/// Order matters: FairyPanelControl gives each child cell the value whose number equals the
		/// child's index, and SetCell picks the icon by the same number, so reordering or inserting
		/// values changes which cell shows what.
		/// </summary>
		public enum FairyCellType
		{
				Bless,
				Gold,
				SlaveSpeed,
				FairyUpgrade,
				AddedFairy,
				StoneAdd1,
				StoneAdd2,
				StoneAdd3,
				StoneAdd4,
				StoneAdd5

		}
		public FairyCellType type;
		public Text AmountLabel;
		public Text TitleLabel;
		public Text ExplainLabel;
		public Image Icon;
		public Image StoneImage;
		public Text SubTextLabel;

		/// <summary>
		/// Stone price of this cell's action, written by SetCell and read by UseBtnClicked and by
		/// its confirm callbacks at the moment they run, not when the popup opens.
		/// </summary>
		private int amount;
		/// <summary>
		/// Last read stone balance; OnEnable and CheckStone refresh it from ItemData.
		/// </summary>
		private int current;
		public Sprite[] IconImages;

		private HeroControl heroControl;

		public Animator BtnAnim;

		public GameObject BonusBallon;

		public Text BonusText;

		/// <summary>
		/// Set by the speed, reward and extra-fairy branches of SetCell; only the reward and
		/// extra-fairy clicks consult it, and other types leave whatever value it last had.
		/// </summary>
		private bool MaxLv;

		public Transform TicketTransform;

		/// <summary>
		/// Gold for one exchange: the base, plus the base times each level from 1 to currentDealLv,
		/// then times ten, i.e. base·(1 + n(n+1)/2)·10. With a base of 100 and level 2 the sum is
		/// 100 + 100 + 200 = 400, returned as 4000; at level 0 the result is 1000.
		/// </summary>
		public static int PurchaseGold
		{
				get
				{
						int currentLv=GameData.currentDealLv;
						int gold=UpgradeData.ExchangeGoldAmount;
						for(int i=1;i<currentLv+1;i++)
						{
								gold+=UpgradeData.ExchangeGoldAmount*i;
						}
						return gold*10;
				}
		}
		/// <summary>
		/// Localized store price strings for the five stone packs, shown in place of a stone cost;
		/// each ID matches the one passed to BuyItem for the same tier.
		/// </summary>
		private string Tier1{

				get{
						return IAPControl.current.GetPrice("fairystone_tier");
				}
		}
		private string Tier2{
				

				get{
						return IAPControl.current.GetPrice("fairystone_tier2");
				}
		}
		private string Tier3{
				
				
				get{
						return IAPControl.current.GetPrice("fairystone_tier3");
				}
		}
		private string Tier4{
				
				
				get{
						return IAPControl.current.GetPrice("fairystone_tier4");
				}
		}
		private string Tier5{
				
				
				get{
						return IAPControl.current.GetPrice("fairystone_tier5");
				}
		}
		// Use this for initialization
		void Start () {
		
		
	
		}
	
	// Update is called once per frame
	void Update () {
	
		}

		/// <summary>
		/// Finds the object tagged Hero on first use and caches its HeroControl, so later calls
		/// only read Die.
		/// </summary>
		private bool heroDied()
		{
				if (heroControl==null) {
						GameObject heroObject=GameObject.FindWithTag("Hero");
						heroControl=heroObject.GetComponent<HeroControl>();
				}
				return heroControl.Die;

		}
		/// <summary>
		/// The Bless cell listens for the blessing ending so its price comes back; OnDisable
		/// removes the handler whatever the type, since the panel sets the type after OnEnable,
		/// to keep the static event from holding a disabled cell.
		/// </summary>
		void OnEnable()
		{
				current=ItemData.CurrentFairyStone;
				Debug.Log("OnEnable : "+GameData.NowBlessTime);
				if(type==FairyCellType.Bless)
				{
						FairyBlessControl.FairyBlessEnd+=SetCell;
				}

		}

		void OnDisable()
		{
				FairyBlessControl.FairyBlessEnd-=SetCell;
		}

		public void SetCell()
		{	
				// The icon is chosen by the type's number, so IconImages needs an entry at that
				// index.
				Icon.sprite=IconImages[(int)type];
				if(type==FairyCellType.Bless)
				{
						hideBonus();
						TitleLabel.text=LocalizedString.val(LocalizedString.TextKey.FairyBless);
						ExplainLabel.text=LocalizedString.val(LocalizedString.TextKey.FairyBlessEffect);
						Debug.Log("SetCell : "+GameData.NowBlessTime);
						// Price after the accessory discount, a whole percentage: with 20 percent
						// off, 1 − 20·0.01 = 0.8, so 50 stones become 40; the cast truncates,
						// dropping any fraction.
						amount=UpgradeData.FairyBlessStoneAmount;
						int discount=AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.fairyblessDiscount);
						float discountAmount=1f-(float)discount*0.01f;
						amount=(int)(amount*discountAmount);

						// During an active blessing the stone cost is hidden and FairyBlessControl
						// writes its own text into SubTextLabel; otherwise the price shows, unless
						// a free use is pending, which replaces it with the free label.
						if(GameData.NowBlessTime)
						{
								SubTextLabel.gameObject.SetActive(true);
								StoneImage.gameObject.SetActive(false);
								AmountLabel.gameObject.SetActive(false);
								FairyBlessControl.current.SetText(SubTextLabel);
						}
						else
						{
								SubTextLabel.gameObject.SetActive(false);
								StoneImage.gameObject.SetActive(true);
								AmountLabel.gameObject.SetActive(true);
								AmountLabel.text=amount.ToString();
								if(GameData.freeFairyBless)
								{
										SubTextLabel.gameObject.SetActive(true);
										StoneImage.gameObject.SetActive(false);
										AmountLabel.gameObject.SetActive(false);
										SubTextLabel.text=LocalizedString.val(LocalizedString.TextKey.FreeUse);
								}
						}
				}
				if(type==FairyCellType.SlaveSpeed)
				{
						hideBonus();
						TitleLabel.text=LocalizedString.val(LocalizedString.TextKey.ManagerSpeedTitle);
						// The speed bonus is stored as a multiplier, so 1.25 becomes 25 percent;
						// the next level adds the step times 100, truncated, so 25 with a step of
						// 0.1 gives 35.
						int speed=Mathf.RoundToInt((GameData.AddedSlaveSpeed-1f)*100f);
						int addedSpeed=speed+(int)(UpgradeData.SlaveSpeedUpAmount*100);
						int currentLv=GameData.SlaveSpeedLv;
						// At or past the maximum no price is set, so amount keeps its earlier
						// value; UseBtnClicked tests the same level bound and does nothing there.
						if(currentLv>=UpgradeData.MaxSlaveSpeedLv)
						{
								MaxLv=true;
								SubTextLabel.gameObject.SetActive(true);
								StoneImage.gameObject.SetActive(false);
								AmountLabel.gameObject.SetActive(false);
								SubTextLabel.text=LocalizedString.val(LocalizedString.TextKey.MaxSpeed);
								// The same two-argument format as below; at max the next speed is
								// the current one.
								ExplainLabel.text=string.Format(LocalizedString.val(LocalizedString.TextKey.ManagerSpeed),speed.ToString(),speed.ToString());
						}
						else
						{
								MaxLv=false;
								SubTextLabel.gameObject.SetActive(false);
								StoneImage.gameObject.SetActive(true);
								AmountLabel.gameObject.SetActive(true);
								amount=GameData.SlaveSpeedUpgradeAmountFairyStone;
								AmountLabel.text=amount.ToString();
								ExplainLabel.text=string.Format(LocalizedString.val(LocalizedString.TextKey.ManagerSpeed),speed.ToString(),addedSpeed.ToString());
						}
				}
				if(type==FairyCellType.Gold)
				{
						hideBonus();
						TitleLabel.text=LocalizedString.val(LocalizedString.TextKey.GetGold);
						SubTextLabel.gameObject.SetActive(false);
						StoneImage.gameObject.SetActive(true);
						AmountLabel.gameObject.SetActive(true);
						// Same whole-percentage discount as the blessing, taken from the
						// gold-discount ability.
						amount=UpgradeData.ExchangeGoldBasicFairyStoneAmount;

						int discount=AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.buyGoldDiscount);
						float discountAmount=1f-(float)discount*0.01f;
						amount=(int)(amount*discountAmount);

						AmountLabel.text=amount.ToString();
						// The confirm callback recomputes this value rather than reusing the one
						// shown here.
						int gold=PurchaseGold;
						// The format adds group separators and no decimals, so 4000 shows as 4,000
						// in the current culture's style.
						ExplainLabel.text=string.Format("{0:#,##0}",gold)+" "+LocalizedString.val(LocalizedString.TextKey.GetGold);
				}
				if(type==FairyCellType.FairyUpgrade)
				{
						hideBonus();
						TitleLabel.text=LocalizedString.val(LocalizedString.TextKey.FairyUpgrade);
						int priceLv=GameData.FairyRewardLv;
						int currentLv=priceLv+1;

						int index=GameData.FairyRewardLv;
						// Levels count from 1: level n is priced at FairyRewardAmount[n−1], and
						// the cell is maxed once the level reaches Length+1. With five prices,
						// levels 1 to 5 are buyable and level 6 shows the max text.
						if(index>=UpgradeData.FairyRewardAmount.Length+1)
						{
								MaxLv=true;

								SubTextLabel.gameObject.SetActive(true);
								StoneImage.gameObject.SetActive(false);
								AmountLabel.gameObject.SetActive(false);
								SubTextLabel.text=LocalizedString.val(LocalizedString.TextKey.MaxLv);

								// At max the effect text shows the current level; the buyable
								// branch below shows the next one.
								ExplainLabel.text=string.Format(LocalizedString.val(LocalizedString.TextKey.FariyUpgradeEffectMax),priceLv.ToString());

						}
						else
						{
								MaxLv=false;

								SubTextLabel.gameObject.SetActive(false);
								StoneImage.gameObject.SetActive(true);
								AmountLabel.gameObject.SetActive(true);

								Debug.Log("current lv : "+priceLv);
								amount=UpgradeData.FairyRewardAmount[priceLv-1];
								AmountLabel.text=amount.ToString();
								ExplainLabel.text=string.Format(LocalizedString.val(LocalizedString.TextKey.FariyUpgradeEffect),currentLv.ToString());
						}
				}
				if(type==FairyCellType.AddedFairy)
				{
						hideBonus();
						TitleLabel.text=LocalizedString.val(LocalizedString.TextKey.FairyAddedTitle);
						ExplainLabel.text=string.Format(LocalizedString.val(LocalizedString.TextKey.FairyAddedExplain),UpgradeData.AddedFairyAmount);
						int index=GameData.AddedFairyLv;
						// Same level scheme as the reward upgrade, priced from
						// AddedFairyStoneAmount; the explanation text is the same at every level.
						if(index>=UpgradeData.AddedFairyStoneAmount.Length+1)
						{
								MaxLv=true;

								SubTextLabel.gameObject.SetActive(true);
								StoneImage.gameObject.SetActive(false);
								AmountLabel.gameObject.SetActive(false);
								SubTextLabel.text=LocalizedString.val(LocalizedString.TextKey.MaxLv);

						}
						else
						{
								MaxLv=false;
								SubTextLabel.gameObject.SetActive(false);
								StoneImage.gameObject.SetActive(true);
								AmountLabel.gameObject.SetActive(true);
								amount=UpgradeData.AddedFairyStoneAmount[index-1];
								AmountLabel.text=amount.ToString();
						}
				}

				if(type==FairyCellType.StoneAdd1)
				{
					// SetBonus writes ExplainLabel and the bonus visuals; the lines after it only
					// touch the title and price labels, so its text stays.
					SetBonus(UpgradeData.FairyStonChargeAmount1, type);
						TitleLabel.text=LocalizedString.val(LocalizedString.TextKey.ChargeFairyStone);
						Debug.Log("set stone add cell");
						SubTextLabel.gameObject.SetActive(true);
						StoneImage.gameObject.SetActive(false);
						AmountLabel.gameObject.SetActive(false);
						// The pack's store price replaces the stone cost.
						SubTextLabel.text=Tier1;
				}

				if(type==FairyCellType.StoneAdd2)
				{
					SetBonus(UpgradeData.FairyStonChargeAmount2, type);
						TitleLabel.text=LocalizedString.val(LocalizedString.TextKey.ChargeFairyStone);
						Debug.Log("set stone add cell");
						SubTextLabel.gameObject.SetActive(true);
						StoneImage.gameObject.SetActive(false);
						AmountLabel.gameObject.SetActive(false);
						SubTextLabel.text=Tier2;
				}
				if(type==FairyCellType.StoneAdd3)
				{
					SetBonus(UpgradeData.FairyStonChargeAmount3, type);
						TitleLabel.text=LocalizedString.val(LocalizedString.TextKey.ChargeFairyStone);
						Debug.Log("set stone add cell");
						SubTextLabel.gameObject.SetActive(true);
						StoneImage.gameObject.SetActive(false);
						AmountLabel.gameObject.SetActive(false);
						SubTextLabel.text=Tier3;
				}
				if(type==FairyCellType.StoneAdd4)
				{
					SetBonus(UpgradeData.FairyStonChargeAmount4, type);
						TitleLabel.text=LocalizedString.val(LocalizedString.TextKey.ChargeFairyStone);
						Debug.Log("set stone add cell");

						SubTextLabel.gameObject.SetActive(true);
						StoneImage.gameObject.SetActive(false);
						AmountLabel.gameObject.SetActive(false);
						SubTextLabel.text=Tier4;
				}

				if(type==FairyCellType.StoneAdd5)
				{
					SetBonus(UpgradeData.FairyStonChargeAmount5, type);
						TitleLabel.text=LocalizedString.val(LocalizedString.TextKey.ChargeFairyStone);
						Debug.Log("set stone add cell");
						SubTextLabel.gameObject.SetActive(true);
						StoneImage.gameObject.SetActive(false);
						AmountLabel.gameObject.SetActive(false);
						SubTextLabel.text=Tier5;
				}
		}

		/// <summary>
		/// Picks one of three displays for a stone pack, first match wins: a double-stone event, a
		/// boss-ticket event that excludes tier 1, or a plain stone count.
		/// </summary>
		public void SetBonus(int amount, FairyCellType type)
		{
				if (PurchaseEvent.fairystoneDoubleEventGo) {
						BonusBallon.SetActive(true);
						TicketTransform.gameObject.SetActive(false);
						// Swings the balloon along local x toward 80 and back every half second,
						// without end.
						iTween.MoveTo(BonusBallon, iTween.Hash("x",80.0f,"time",0.5f,"easetype",iTween.EaseType.easeOutQuad,"looptype",iTween.LoopType.pingPong,"islocal",true));
						BonusText.text="Double\nChance";
						// The event label splits the pack in two: 100 stones show as "50 X 2";
						// integer division drops the remainder, so 101 also shows "50 X 2".
						int takeAmount=amount/2;
						ExplainLabel.text="<color=#E6674AFF>"+string.Format("{0:#,##0}", takeAmount)+" X 2</color> "+LocalizedString.val(LocalizedString.TextKey.FairyStone);
				} else if (PurchaseEvent.addedBossticketGo&&type!=FairyCellType.StoneAdd1) {
						TicketTransform.gameObject.SetActive(true);
						BonusBallon.SetActive(false);
						// Pulses the ticket to 1.2 scale and back forever; ticketAmount stays 0
						// for any type not listed below.
						TicketTransform.DOScale(1.2f,0.3f).SetEase(Ease.InOutExpo).SetLoops(-1,LoopType.Yoyo);
						int ticketAmount=0;
						if(type==FairyCellType.StoneAdd2)ticketAmount=UpgradeData.bossTicketCharge2;
						if(type==FairyCellType.StoneAdd3)ticketAmount=UpgradeData.bossTicketCharge3;
						if(type==FairyCellType.StoneAdd4)ticketAmount=UpgradeData.bossTicketCharge4;
						if(type==FairyCellType.StoneAdd5)ticketAmount=UpgradeData.bossTicketCharge5;
						ExplainLabel.text=string.Format("{0:#,##0}", amount)+" "+LocalizedString.val(LocalizedString.TextKey.FairyStone)+ "<color=#E6674AFF> + "+string.Format("{0:#,##0}", ticketAmount)+" "+LocalizedString.val(LocalizedString.TextKey.BossTicket)+"</color>";
				} else {
						TicketTransform.gameObject.SetActive(false);
						BonusBallon.SetActive(false);
						ExplainLabel.text="<color=#D6B873FF>"+string.Format("{0:#,##0}", amount)+"</color> "+LocalizedString.val(LocalizedString.TextKey.FairyStone);
				}
		}

		/// <summary>
		/// Only the balloon is hidden; the ticket object is left as it is.
		/// </summary>
		public void hideBonus()
		{
				BonusBallon.SetActive(false);
		}
		/// <summary>
		/// True when the freshly read balance is at least amt; an exactly equal balance passes.
		/// </summary>
		private bool CheckStone(int amt)
		{
				bool isOK=false;
				current=ItemData.CurrentFairyStone;
				if(current<amt)
				{
						isOK=false;
				}
				else
				{
						isOK=true;
				}
				return isOK;
		}
		/// <summary>
		/// Runs the action for the cell's type. Each stone-spending branch checks the balance and
		/// opens a No/Yes popup; stones are taken and levels raised only in the Yes callback.
		/// </summary>
		public void UseBtnClicked()
		{
				// The cheat check runs before every branch, so nothing is spent or bought while it
				// reports cheating.
				if (SecureControl.isCheating())
				{
						PopUpControl.Show(string.Empty, LocalizedString.val(LocalizedString.TextKey.CheatingDetacted), LocalizedString.val(LocalizedString.TextKey.OK));
						return;
				}

				if(type==FairyCellType.SlaveSpeed)
				{

						int tempLv=GameData.SlaveSpeedLv;
						// At max speed level the click does nothing, not even the button
						// animation.
						if(tempLv<UpgradeData.MaxSlaveSpeedLv)
						{
								
								if(CheckStone(amount))
								{
										string messageString=string.Format(LocalizedString.val(LocalizedString.TextKey.UseFairyStone),amount);
										PopUpControl.Show(string.Empty, messageString, LocalizedString.val(LocalizedString.TextKey.No), 
										                  LocalizedString.val(LocalizedString.TextKey.Yes), leftAction: null,
										                  rightAction: () =>
									            {
									                ItemData.ReduceFairyStone(amount);
									                GameData.SlaveSpeedLv++;
									                SoundControl.FairyStones();
									                SetCell();
									                BSAnalytics.FairyStoneTracking(BSAnalytics.FairyStoneUsage.Manager_Speed,amount);
									            });
								}
								else
								{
										PopUpControl.Show(string.Empty, LocalizedString.val(LocalizedString.TextKey.NotEnoughFairyStone), "OK");
								}

								// The animation fires as soon as the popup opens, whether the
								// player had enough stones or later picks No.
								BtnAnim.SetTrigger("Upgrade");
						}
				}

				if(type==FairyCellType.Bless)
				{
						// The blessing can't be used while the hero is dead or a blessing is
						// already running; those clicks are ignored without a message.
						if(!heroDied())
						{
								if(!GameData.NowBlessTime)
								{
										// A pending free use skips the stone check and popup; the
										// flag is cleared only after UseFairyBless has run.
										if(GameData.freeFairyBless)
										{
												UseFairyBless();
												GameData.freeFairyBless=false;
												return;
										}
										else
										{
												if(CheckStone(amount))
												{
														string messageString=string.Format(LocalizedString.val(LocalizedString.TextKey.UseFairyStone),amount);
														PopUpControl.Show(string.Empty, messageString, LocalizedString.val(LocalizedString.TextKey.No), 
														                  LocalizedString.val(LocalizedString.TextKey.Yes),  leftAction:null, rightAction: ()=>
												{
										
													ItemData.ReduceFairyStone(amount);
													UseFairyBless();
													BSAnalytics.FairyStoneTracking(BSAnalytics.FairyStoneUsage.Fairybless,amount);
												});
												}
												else
												{
														PopUpControl.Show(string.Empty, LocalizedString.val(LocalizedString.TextKey.NotEnoughFairyStone), "OK");
												}
										}

								}
						}
				}

				if(type==FairyCellType.Gold)
				{
						if(CheckStone(amount))
						{
								string messageString=LocalizedString.val(LocalizedString.TextKey.GoldPurchase);
								PopUpControl.Show(string.Empty, messageString, LocalizedString.val(LocalizedString.TextKey.No), 
								                  LocalizedString.val(LocalizedString.TextKey.Yes),  null,rightAction: ()=>
									            {
									                ItemData.ReduceFairyStone(amount);
									                // Nothing this callback changes feeds the gold
									                // cell's labels, so it does not call SetCell.
									                int gold=PurchaseGold;
									                ItemData.AddGold(gold);
									                SoundControl.FairyStones();
									                BtnAnim.SetTrigger("Upgrade");
									            });
						}
						else
						{
								PopUpControl.Show(string.Empty, LocalizedString.val(LocalizedString.TextKey.NotEnoughFairyStone), "OK");
						}
				}

				if(type==FairyCellType.FairyUpgrade)
				{
						// MaxLv comes from the last SetCell, so a cell showing the max text
						// ignores clicks.
						if(MaxLv)
						{
								return;
						}
						if(CheckStone(amount))
						{
								string messageString=string.Format(LocalizedString.val(LocalizedString.TextKey.UseFairyStone),amount);
								PopUpControl.Show(string.Empty, messageString, LocalizedString.val(LocalizedString.TextKey.No), 
								                  LocalizedString.val(LocalizedString.TextKey.Yes),  leftAction:null, rightAction: ()=>
									            {
									                ItemData.ReduceFairyStone(amount);
									                GameData.FairyRewardLv++;
									                SoundControl.FairyStones();
									                BtnAnim.SetTrigger("Upgrade");
									                SetCell();
									            });

						}
						else
						{
								PopUpControl.Show(string.Empty, LocalizedString.val(LocalizedString.TextKey.NotEnoughFairyStone), "OK");
						}
				}

				if(type==FairyCellType.AddedFairy)
				{
						if(MaxLv)
						{
								return;
						}
						if(CheckStone(amount))
						{
								string messageString=string.Format(LocalizedString.val(LocalizedString.TextKey.UseFairyStone),amount);
								PopUpControl.Show(string.Empty, messageString, LocalizedString.val(LocalizedString.TextKey.No), 
								                  LocalizedString.val(LocalizedString.TextKey.Yes),  leftAction:null, rightAction: ()=>
									            {
									
									                ItemData.ReduceFairyStone(amount);
		
									                GameData.AddedFairyLv++;
									                SoundControl.FairyStones();
									                BtnAnim.SetTrigger("Upgrade");
									                SetCell();
									            });
						}
						else
						{
								PopUpControl.Show(string.Empty, LocalizedString.val(LocalizedString.TextKey.NotEnoughFairyStone), "OK");
						}
				}

				// Stone packs go straight to the store with the product ID whose price the cell
				// shows, with no stone check or popup.
				if(type==FairyCellType.StoneAdd1)
				{

						IAPControl.current.BuyItem("fairystone_tier");

				}
				if(type==FairyCellType.StoneAdd2)
				{
						IAPControl.current.BuyItem("fairystone_tier2");
				}
				if(type==FairyCellType.StoneAdd3)
				{
						IAPControl.current.BuyItem("fairystone_tier3");
				}
				if(type==FairyCellType.StoneAdd4)
				{
						IAPControl.current.BuyItem("fairystone_tier4");
				}
				if(type==FairyCellType.StoneAdd5)
				{
						IAPControl.current.BuyItem("fairystone_tier5");
				}
		}

		/// <summary>
		/// Starts a blessing: the remaining time is set to the combined effect-and-cooldown seconds
		/// in both GameData and FairyBlessControl, then the cell is redrawn.
		/// </summary>
		public void UseFairyBless()
		{

				int time=UpgradeData.FairyBlessEffectAndCooltimeSec;
				GameData.BlessRemainTime=time;
				FairyBlessControl.current.setTime(time);
				BtnAnim.SetTrigger("Upgrade");
				SoundControl.FairyStones();
				SoundControl.FariyBless();
				SetCell();
		}
}
