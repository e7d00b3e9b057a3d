/*
 * Exercises the fairy-stone shop cells, the blessing countdown, paid stone packs, rewarded ads and
 * their cooldown, the timed gift, the double-chance offer and time travel. Each test starts the
 * game, sets stones or stages on the static data classes, taps buttons by scene path and popup
 * button, and checks both the data and the labels. AppStore.PayNextPurchase is called before each
 * purchase that should pay, and a purchase made without it is cancelled. Ad availability is a
 * static flag on Advertisement that one test turns off and restores.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
	[Fact]
	public void ShopCellsSpendStonesAfterYes()
	{
		Start();
		ItemData.AddFairyStone(1000);
		// Cells 1 to 4 each take one tap and one Yes, costing 100, 100, 200 and 100 stones. That
		// leaves 1000 - 500 = 500, with cell 1 turning its 100 stones into 100000 gold.
		for (int i = 1; i <= 4; i++)
			Run("tap FairyCell#" + i + ".UseBtnClicked", "tap PopUpControl.RightBtnClicked");
		Assert.True(Logged("[popup]  | Buy gold | No/Yes") && Logged("Use 200 fairy stones? | No/Yes"));
		Assert.Equal(1000 - 100 - 100 - 200 - 100, ItemData.CurrentFairyStone);
		Assert.Equal(100000, ItemData.CurrentGold);
		Assert.Equal(1, GameData.SlaveSpeedLv);
		Assert.Equal(2, GameData.FairyRewardLv);
		Assert.Equal(2, GameData.AddedFairyLv);
		Assert.Equal("Manager speed 50% > 100%", Label("FairyCell#2", "ExplainLabel").text);
		// At the top level the cell shows the speed it has reached.
		GameData.SlaveSpeedLv = UpgradeData.MaxSlaveSpeedLv;
		Run("tap FairyCell#2.SetCell");
		Assert.Equal("Manager speed 500% > 500%", Label("FairyCell#2", "ExplainLabel").text);
	}

	[Fact]
	public void ShopRefusesWithoutStonesOrOnNo()
	{
		Start();
		Run("tap FairyCell#1.UseBtnClicked");
		Assert.True(Logged("Not enough fairy stones. | OK"));
		Run("tap PopUpControl.OKBtnClicked");
		ItemData.AddFairyStone(100);
		Run("tap FairyCell#1.UseBtnClicked", "tap PopUpControl.LeftBtnClicked");
		Assert.Equal(100, ItemData.CurrentFairyStone);
		Assert.Equal(0, ItemData.CurrentGold);
	}

	[Fact]
	public void BlessingDoublesAttackUntilItsCountdownEnds()
	{
		Start();
		var hero = (HeroControl)GameHost.Find("HeroControl");
		long attack = hero.AttackPoint;
		// The first blessing needs no Yes and no stones. One tap doubles attack, clears the free
		// flag and starts a 180 s countdown that shows 02:59 after a second.
		Run("tap FairyCell#0.UseBtnClicked", "wait 1");
		Assert.Equal(2 * attack, hero.AttackPoint);
		Assert.Equal("02:59", Label("FairyCell#0", "SubTextLabel").text);
		Assert.False(GameData.freeFairyBless);
		Time.timeScale = 10f; // the 180 s blessing in 18 s of frames
		Run("wait 18");
		// timeScale is reset before the asserts so later waits run at normal speed. After the
		// countdown the attack is back to its old value and the cell's amount label reads 50.
		Time.timeScale = 1f;
		Assert.Equal(0, GameData.BlessRemainTime);
		Assert.Equal(attack, hero.AttackPoint);
		Assert.Equal("50", Label("FairyCell#0", "AmountLabel").text);
		// A second Yes queued while the first blessing runs restarts its countdown; one countdown runs.
		ItemData.AddFairyStone(100);
		Run("tap FairyCell#0.UseBtnClicked", "tap FairyCell#0.UseBtnClicked", "tap PopUpControl.RightBtnClicked", "tap PopUpControl.RightBtnClicked", "wait 1");
		Assert.Equal("02:59", Label("FairyCell#0", "SubTextLabel").text);
	}

	[Fact]
	public void StonePacksAreGrantedOnlyWhenTheStorePays()
	{
		Start();
		// Without PayNextPurchase the store cancels, OK closes the popup, and no stones are added.
		Run("tap FairyCell#5.UseBtnClicked", "tap PopUpControl.OKBtnClicked");
		Assert.True(Logged("Purchase cancelled."));
		Assert.Equal(0, ItemData.CurrentFairyStone);
		AppStore.PayNextPurchase();
		Run("tap FairyCell#5.UseBtnClicked");
		Assert.True(Logged("Purchase complete."));
		// Pack 5 pays 80 fairy stones.
		Assert.Equal(80, ItemData.CurrentFairyStone);
		PurchaseEvent.addedBossticketGo = true; // the boss-ticket offer adds tickets to packs 2-5
		AppStore.PayNextPurchase();
		// The OK closes the purchase-complete popup from pack 5 before pack 6 is tapped. Pack 6
		// adds 500 for 580 in all, and with the offer flag set it also adds 300 boss tickets.
		Run("tap PopUpControl.OKBtnClicked", "tap FairyCell#6.UseBtnClicked");
		Assert.Equal(580, ItemData.CurrentFairyStone);
		Assert.Equal(300, (int)TournamentData.BossTicket);
	}

	[Fact]
	public void AdsRewardOnceThenCoolDownAcrossARestart()
	{
		Start();
		// Watching both ads gives 10 fairy stones and 20000 gold in all. The first panel then
		// shows 30:00, that is 1800 s, of cooldown.
		Run("tap ADControl.BtnClicked", "tap VungleController.AdShowBtnClicked");
		Assert.Equal(10, ItemData.CurrentFairyStone);
		Assert.Equal(20000, ItemData.CurrentGold);
		Assert.Equal("30:00", Label("ADControl", "BtnText").text);
		// Deactivating and reactivating each panel must not restart its cooldown. After 3 s both
		// timers sit between 1790 and 1797, not back at 1800.
		foreach (string panel in new[] { "ADControl", "VungleController" })
		{
			GameHost.Find(panel).gameObject.SetActive(false); // the panel closes and opens again
			GameHost.Find(panel).gameObject.SetActive(true);
		}
		Host.Wait(3f);
		Assert.InRange(GameData.AdCoolTime, 1790, 1797);
		Assert.InRange(GameData.vungleAdCoolTime, 1790, 1797);
		Assert.NotEqual("30:00", Label("VungleController", "BtnText").text);
		// After quit and a fresh start the cooldown is read back from the save, so both taps give
		// nothing and the totals stay at 10 and 20000.
		Run("quit");
		Start();
		Run("tap ADControl.BtnClicked", "tap VungleController.AdShowBtnClicked");
		Assert.InRange(GameData.AdCoolTime, 1780, 1800);
		Assert.Equal(10, ItemData.CurrentFairyStone);
		Assert.Equal(20000, ItemData.CurrentGold);
	}

	[Fact]
	public void WithoutAnAdTheFallbackAsksToWait()
	{
		// The flag is turned off before Start so the game comes up with no ad ready. The finally
		// puts the static flag back even if Start or the tap throws, so it does not carry into
		// later tests.
		Advertisement.StandInReady = false;
		try
		{
			Start();
			Run("tap ADControl.BtnClicked");
		}
		finally { Advertisement.StandInReady = true; }
		// The fallback shows a wait popup, pays nothing and does not start the cooldown.
		Assert.True(Logged("[popup]  | Wait | OK"));
		Assert.Equal(0, ItemData.CurrentFairyStone);
		Assert.Equal(0, GameData.AdCoolTime);
	}

	[Fact]
	public void GiftGrantsStonesWhenItsCountdownRunsOut()
	{
		Start();
		// A countdown of 1 makes the gift due within the 11 s wait. The stone count varies, so
		// only the range 7 to 14 is checked.
		PaymentData.DailyPayTime = 1;
		Run("wait 11");
		Assert.True(Logged("[popup] Congratulations!"));
		Assert.InRange(ItemData.CurrentFairyStone, 7, 14);
		Run("tap PopUpControl.OKBtnClicked", "wait 12");
		// Once the popup is closed, the countdown restarts from 24 * 60 and has already ticked
		// once by the end of the 12 s wait.
		Assert.Equal(24 * 60 - 1, PaymentData.DailyPayTime);
	}

	[Fact]
	public void DoubleChanceOfferFromStageTenDoublesTheNextPack()
	{
		Start();
		// Stage 10 and one earlier time travel are written to the save by the quit, so the next
		// start can show the offer.
		GameData.CurrentStage = 10;
		TimeStoneData.TimeTravelTime = 1;
		Run("quit");
		// The first 14 draws of this seed all fall under 39%, so the 40% roll passes.
		Random.InitState(755550);
		Start();
		var offer = (PurchaseEvent)GameHost.Find("PurchaseEvent");
		Assert.True(offer.EventView.gameObject.activeSelf);
		Assert.Equal("Double chance", offer.TitleText.text);
		// OK closes the offer view and arms the double for the next pack. Pack 6, worth 500, then
		// gives 1000, marks the double as sent and clears the pending flag.
		Run("tap PurchaseEvent.OKBtnClicked", "wait 1");
		Assert.False(offer.EventView.gameObject.activeSelf);
		AppStore.PayNextPurchase();
		Run("tap FairyCell#6.UseBtnClicked");
		Assert.Equal(1000, ItemData.CurrentFairyStone);
		Assert.True(PurchaseEvent.FairyStoneDoubleSend);
		Assert.False(PurchaseEvent.fairystoneDoubleEventGo);
	}

	[Fact]
	public void TimeTravelTradesProgressForTimeStones()
	{
		Start();
		GameData.CurrentStage = 100;
		// At stage 100 the travel is refused with a popup naming stage 101.
		Run("tap TimeTravel.BtnClicked");
		Assert.True(Logged("[popup] Time travel | Time travel opens at stage 101 | OK"));
		Run("tap PopUpControl.OKBtnClicked");
		GameData.CurrentStage = 150;
		GameData.HeroAttackLV = 100;
		ItemData.AddGold(5000);
		// An accessory with a 3 point critical bonus is equipped through the accessory screens
		// before travelling.
		AccessorySaveData.addNewAccessory(new ACData { name = "c", lv = 1, effectName1 = "criticalPer", effectVal1 = 3 });
		Run("tap AccessoryManager.GoAccessoryView", "tap AccessoryListViewControl.SetCell", "tap AccessoryListViewCell#1.ShowExplainView",
			"tap AccessoryExplain.EquipBtnClicked", "tap AccessoryManager.BackToGameView");
		// Opening the travel panel pauses the game (timeScale 0) and offers 97 time stones for
		// stage 150.
		Run("tap TimeTravel.BtnClicked");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("Total 97", Label("TimeTravel", "Total").text);
		Run("tap TimeTravel.GoBtn", "wait 1.5");
		// Partway through the travel, the hero label still counts the accessory: the base 5% plus
		// 3 gives 8%.
		Assert.EndsWith("Critical 8%", HeroControl.current.HeroDamageLabel.text);
		Run("wait 4.5");
		// Once travel ends, the reward is paid and shown in the segment label and the news, and
		// the travel count becomes 1. Gold, attack level and stage are all reset.
		Assert.Equal(97, ItemData.TimeStoneAmount);
		Assert.Equal("97", Label("SegmentControl", "TimeStoneLabel").text);
		Assert.Equal(1, TimeStoneData.TimeTravelTime);
		Assert.Equal(0, ItemData.CurrentGold);
		Assert.Equal(1, GameData.HeroAttackLV);
		Assert.True(GameData.CurrentStage <= 2);
		Assert.Equal("Time travel reward: 97 time stones", Label("NewsControl", "Dailynews").text);
	}
}
