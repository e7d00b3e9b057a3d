/*
 * Drives the accessory screens through scripted taps and checks what the game is expected to do.
 * The tests cover buying boxes with fairy or time stones, refusals, equipping sets, locking and
 * selling, rerolling effects, and merging. Each test starts through Open, which launches the game,
 * puts any given items into the save and opens the list; Pick then opens one item's explanation
 * and taps a button there. Steps that wait on a reply are polled through Online, and Owned takes a
 * new snapshot of the saved list each time it is read.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine.UI;
using Xunit;

public class AccessoryTests : GameTest
{
	/// <summary>
	/// Copied to an array on each read, so a test can index it while later taps change the saved
	/// list.
	/// </summary>
	static ACData[] Owned => AccessorySaveData.currentAccessories.ToArray();

	/// <summary>
	/// Looks through the target's children, inactive ones included, for the first Text with the
	/// given name; First throws if no such child exists.
	/// </summary>
	static string TextOf(string target, string child) =>
		GameHost.Find(target).GetComponentsInChildren<Text>(true).First(t => t.name == child).text;

	// Steps frames in real time until the server's answer has been handled.
	void Online(Func<bool> done)
	{
		// Checks done before each frame and sleeps 5 ms between frames, so a reply from a
		// background request has time to land; it gives up after 5000 ms of wall time, and the
		// assert below then fails.
		for (var sw = Stopwatch.StartNew(); !done() && sw.ElapsedMilliseconds < 5000; Thread.Sleep(5))
			Host.Step();
		Assert.True(done());
	}

	/// <summary>
	/// The items are added before the taps, so the list that SetCell builds already holds them.
	/// </summary>
	void Open(params ACData[] items)
	{
		Start();
		foreach (ACData a in items)
			AccessorySaveData.addNewAccessory(a);
		Run("tap AccessoryManager.GoAccessoryView", "tap AccessoryListViewControl.SetCell");
	}

	/// <summary>
	/// The name joins effect and value, e.g. Ac(1, "hpPnt", 20) gives an item named "hpPnt20" of
	/// grade 1 with one effect; the second effect defaults to an empty name and 0.
	/// </summary>
	static ACData Ac(int lv, string e1, int v1, string e2 = "", int v2 = 0) =>
		new ACData { name = e1 + v1, lv = lv, effectName1 = e1, effectVal1 = v1, effectName2 = e2, effectVal2 = v2 };

	/// <summary>
	/// Cells are numbered from 1 in the tap script, so Pick(0) opens AccessoryListViewCell#1.
	/// </summary>
	void Pick(int cell, string button = "EquipBtnClicked") =>
		Run($"tap AccessoryListViewCell#{cell + 1}.ShowExplainView", "tap AccessoryExplain." + button);

	[Fact]
	public void BoxesSpendStonesForGradedRandomAccessories()
	{
		Open();
		ItemData.AddFairyStone(260);
		Run("tap AccessoryGetBtn#0.BuyBtnClicked");
		// Twelve plus taps hit the cap: the prompt asks 250 for 10, so a box costs 25 and the
		// count stops at 10.
		for (int i = 0; i < 12; i++)
			Run("tap AccessoryGetExplain.PlusBtn");
		Assert.Equal("Pay 250 fairy stones for 10?", TextOf("AccessoryGetExplain", "ExplainText"));
		// One minus tap makes it 9 boxes for 225 stones, so 260 − 225 leaves the 35 checked below.
		Run("tap AccessoryGetExplain.MinusBtn", "tap AccessoryGetExplain.OKBtnClicked");
		Online(() => Owned.Length == 9);
		Assert.Equal(35, ItemData.CurrentFairyStone);
		ItemData.AddTimeStone(300);
		Run("tap AccessoryGetBtn#3.BuyBtnClicked", "tap AccessoryGetExplain.OKBtnClicked");
		Online(() => Owned.Length == 10);
		Assert.Equal(0, ItemData.TimeStoneAmount);
		// Of the ten items, exactly one is expected to be flagged new, and its grade is 2 or more.
		var high = Owned.Where(a => a.isNew).ToArray();
		Assert.True(high.Length == 1 && high[0].lv >= 2);
		Assert.All(Owned, a => Assert.InRange(a.lv, 1, 5));
		// The game is paused while the accessory view is open, and leaving it restores a time
		// scale of 1.
		Assert.Equal(0f, UnityEngine.Time.timeScale);
		Run("tap AccessoryManager.BackToGameView");
		Assert.Equal(1f, UnityEngine.Time.timeScale);
		Assert.Equal("35", SegmentControl.current.FairyStoneLabel.text);
		// Each item must carry as many distinct effects from its own grade's table as its grade: a
		// grade 3 item has three.
		Assert.All(Owned, a => Assert.Equal(a.lv, new[] { a.effectName1, a.effectName2, a.effectName3, a.effectName4, a.effectName5 }
			.Where(e => e != "").Distinct().Count(e => AccessoryData.getAccessoryData(a.lv).Any(r => r.name == e))));
	}

	[Fact]
	public void BoxesAreRefusedWithoutStonesOfflineAndAbove100Owned()
	{
		Open();
		// Box #0 costs fairy stones and box #1 time stones; with none of either, each tap gives a
		// popup that OK closes.
		Run("tap AccessoryGetBtn#0.BuyBtnClicked", "tap PopUpControl.OKBtnClicked", "tap AccessoryGetBtn#1.BuyBtnClicked", "tap PopUpControl.OKBtnClicked");
		Assert.True(Logged("Not enough fairy stones.") && Logged("Not enough time stones."));
		// With the server gone, the wait is for the connection message instead of new items.
		Server.Dispose();
		ItemData.AddFairyStone(25);
		Run("tap AccessoryGetBtn#0.BuyBtnClicked", "tap AccessoryGetExplain.OKBtnClicked");
		Online(() => Logged("An internet connection is needed."));
		// The 25 stones stay unspent when the purchase fails.
		Assert.Equal(25, ItemData.CurrentFairyStone);
		Assert.Empty(Owned);
		// 101 items put the count over 100; SetCell rebuilds the list before the next buy tap.
		for (int i = 0; i < 101; i++)
			AccessorySaveData.addNewAccessory(Ac(1, "hpPnt", i));
		Run("tap PopUpControl.OKBtnClicked", "tap AccessoryListViewControl.SetCell", "tap AccessoryGetBtn#0.BuyBtnClicked");
		Assert.True(Logged("| Capacity | OK"));
	}

	[Fact]
	public void EquippedSetEffectsReachTheHeroAndSetCIsBought()
	{
		Open(Ac(1, "attackPnt", 40), Ac(1, "attackPnt", 30), Ac(1, "buyGoldDiscount", 5), Ac(1, "buyGoldDiscount", 9), Ac(1, "hpPnt", 20));
		// All five are picked, but only four end up equipped, so a set holds four.
		for (int i = 0; i < 5; i++)
			Pick(i);
		Assert.Equal(4, AccessorySaveData.EquipedAccessories().Count);
		// Attack points add up (40 + 30 = 70), while the two gold discounts give 9, the larger,
		// not 14.
		Assert.Equal(70, AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.attackPnt));
		Assert.Equal(9, AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.buyGoldDiscount));
		// 80 is the base attack of 10, seen in the empty set B below, plus the 70.
		Assert.StartsWith("Attack 80", HeroShowControl.current.HeroExplain.text);
		Run("tap ACSwapToggle#1.SetOn true");
		Pick(4);
		Assert.True(Logged("[toast] Accessory set B"));
		Assert.Equal(10, HeroControl.current.AttackPoint);
		Assert.Equal(100, HeroControl.current.HP);
		Run("tap ACSwapToggleControl.BuyAccessroySlot");
		Assert.True(Logged("Not enough fairy stones."));
		ItemData.AddFairyStone(1000);
		// The first tap fails on price; after adding 1000 stones the slot is bought and the
		// balance ends at exactly 0.
		Run("tap PopUpControl.OKBtnClicked", "tap ACSwapToggleControl.BuyAccessroySlot", "tap PopUpControl.RightBtnClicked");
		Assert.True(AccessorySaveData.acSlotC_activate && ACSwapToggleControl.current.AccessoryCBtn.activeSelf);
		Assert.Equal(0, ItemData.CurrentFairyStone);
		Run("tap ACSwapToggle#0.SetOn true");
		Assert.Equal(80, HeroControl.current.AttackPoint);
	}

	[Fact]
	public void LockedItemIsKeptAndSellingRefundsTimeStonesByGrade()
	{
		Open(Ac(2, "attackPer", 5, "hpPer", 6));
		// The sale lock is tapped first, so the sell tap that follows must not even ask.
		Pick(0, "SellLockBtnClicked");
		Run("tap AccessoryExplain.SellBtnClicked");
		Assert.False(Logged("Sell for"));
		Run("tap AccessoryExplain.SellLockBtnClicked", "tap AccessoryExplain.FavoriteBtnClicked");
		Assert.True(Logged("[toast] Sale unlocked") && Logged("[toast] Added to favorites"));
		Assert.True(Owned[0].favorite && !Owned[0].sellLocked);
		Run("tap AccessoryExplain.SellBtnClicked", "tap PopUpControl.RightBtnClicked");
		// A grade 2 item refunds 25 time stones.
		Assert.True(Logged("Sell for 25 time stones?"));
		Assert.Empty(Owned);
		Assert.Equal(25, ItemData.TimeStoneAmount);
	}

	[Fact]
	public void RepairRerollsOneEffectAndDoublesItsPriceUntilReset()
	{
		Open(Ac(2, "attackPer", 5, "hpPer", 6));
		Pick(0, "GoRepairView");
		// With no time stones the reroll is refused, and the first effect stays as it was.
		Run("tap AcRepairCell#0.TimeStoneBtnClicked", "tap PopUpControl.RightBtnClicked", "tap PopUpControl.OKBtnClicked");
		Assert.True(Logged("Not enough time stones.") && Owned[0].effectName1 == "attackPer");
		ItemData.AddTimeStone(50);
		ItemData.AddFairyStone(150);
		Run("tap AcRepairCell#0.TimeStoneBtnClicked", "tap PopUpControl.RightBtnClicked");
		Online(() => Owned[0].repairCount == 1);
		// The rerolled effect is neither of the item's two current ones.
		Assert.DoesNotContain(Owned[0].effectName1, new[] { "attackPer", "hpPer" });
		Run("tap AcRepairCell#1.FairyStoneBtnClicked", "tap PopUpControl.RightBtnClicked");
		Online(() => Owned[0].repairFairyCount == 1);
		Assert.NotEqual("hpPer", Owned[0].effectName2);
		Assert.Equal(new[] { "100", "50" }, new[] { TextOf("AcRepairCell#1", "TimestoneAmountText"), TextOf("AcRepairCell#1", "FairystoneAmountText") });
		Assert.Equal("125", AcRepairControl.current.RepairResetAmountText.text);
		// The reset is paid with the last 125 fairy stones and clears both counts, so cell #0 is
		// back to 50.
		Run("tap AcRepairControl.RepairResetBtnClicked", "tap PopUpControl.RightBtnClicked");
		Online(() => Owned[0].repairResetCount == 1);
		Assert.True(Owned[0].repairCount == 0 && Owned[0].repairFairyCount == 0);
		Assert.Equal(new[] { 0, 0 }, new[] { ItemData.TimeStoneAmount, ItemData.CurrentFairyStone });
		Assert.Equal("50", TextOf("AcRepairCell#0", "TimestoneAmountText"));
		// Offline, a failed time-stone reroll does not lock the next one.
		Server.Dispose();
		ItemData.AddTimeStone(50);
		// The second attempt has to log a second connection message, which shows the first failure
		// did not block it; the 50 stones stay unspent.
		for (int i = 1; i <= 2; i++)
		{
			Run("tap AcRepairCell#0.TimeStoneBtnClicked", "tap PopUpControl.RightBtnClicked");
			Online(() => Log.Count(l => l.Contains("An internet connection is needed.")) == i);
			Run("tap PopUpControl.OKBtnClicked");
		}
		Assert.Equal(50, ItemData.TimeStoneAmount);
	}

	[Fact]
	public void TwoPickedItemsOfOneGradeMergeIntoTheNextGrade()
	{
		Open(Ac(2, "attackPer", 5, "hpPer", 6), Ac(2, "attackPnt", 20, "hpPnt", 50), Ac(1, "regenPnt", 2));
		Run("tap Ac_ToggleItem#2.SetOn true", "tap AccessoryMergeControl.MergeBtnClicked");
		// Items of grade 2 and grade 1 do not merge, so a grade warning is shown.
		Pick(0);
		Pick(2);
		Assert.True(Logged("| Check the grade | OK"));
		Run("tap PopUpControl.OKBtnClicked", "tap AccessoryMergeCell#0.UnMergeClicked");
		Assert.Empty(AccessorySaveData.GetMergedDatas());
		Pick(0);
		Pick(1);
		Run("tap AccessoryMergeControl.MergeBtnClicked");
		Online(() => Owned.Length == 2);
		// Two grade 2 items became one grade 3 item, listed ahead of the grade 1 item that is
		// left.
		Assert.Equal(new[] { 3, 1 }, Owned.Select(a => a.lv));
		// Declining the top-grade warning leaves the merge button working.
		AccessorySaveData.addNewAccessory(Ac(5, "attackPer", 9));
		AccessorySaveData.addNewAccessory(Ac(5, "hpPer", 9));
		Run("tap AccessoryListViewControl.SetCell", "tap AccessoryMergeControl.MergeBtnClicked");
		Pick(0);
		Pick(1);
		// The second No/Yes prompt only appears if declining the first left the button working; in
		// the end nothing is merged, so 2 + 2 = 4.
		for (int i = 1; i <= 2; i++)
		{
			Run("tap AccessoryMergeControl.MergeBtnClicked");
			Online(() => Log.Count(l => l.Contains("| No/Yes")) == i);
			Run("tap PopUpControl.LeftBtnClicked");
		}
		Assert.Equal(4, Owned.Length);
	}
}
