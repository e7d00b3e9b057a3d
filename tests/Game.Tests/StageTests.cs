/*
 * Plays real stages frame by frame and checks the fight, drops, helper movement, bag limits,
 * upgrades, potions, bosses, the ending and the fairy gold pot. Tests either start fresh with a
 * fixed seed or use Resume, which writes a chosen stage and state to the save through a quit and
 * restarts with seed 1, so draws after loading repeat from run to run. WaitUntil then steps single
 * frames until the expected state appears, so timings are bounded rather than exact. Checks read
 * scene components that GameHost.Find returns for a type name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Random = UnityEngine.Random;

public class StageTests : GameTest
{
	/// <summary>
	/// Uses the class name as the key for GameHost.Find and casts the result to that type.
	/// </summary>
	static T Get<T>() where T : Component => (T)GameHost.Find(typeof(T).Name);
	static int Owned(string item) => ItemData.Instance.getOwnedItemCount(item);
	static void Add(int n, string item) => ItemData.Instance.addItem(n, item);

	// Steps frame by frame until the condition holds; false after the time is up.
	bool WaitUntil(Func<bool> done, float seconds)
	{
		// The condition is checked before each frame, so one that already holds costs no frames.
		// The loop counts simulated seconds in FrameStep units, not real time.
		for (float t = 0f; t < seconds && !done(); t += GameHost.FrameStep)
			Host.Step();
		// The condition is checked once more after the loop, so one met on the last stepped frame
		// still passes.
		return done();
	}

	// A saved game (tutorial seen) resumed at the stage, with more saved state set first.
	void Resume(int stage, Action saved = null)
	{
		// The first run only writes the save: the stage, a seen tutorial and the extra state are
		// set on the statics and then persisted by quit.
		Start();
		GameData.CurrentStage = stage;
		TutorialChat.FirstTimeLoaded = false;
		saved?.Invoke();
		Run("quit");
		// Reseeding after the quit makes the resumed run draw the same numbers each time.
		Random.InitState(1);
		Start(6f);
	}

	[Fact]
	public void StageBattleKillsTheEnemyCollectsTheDropsAndGoesOn()
	{
		// Seed 1 fixes the drop and damage draws behind the asserted counts.
		Random.InitState(1);
		Start();
		var hero = Get<HeroControl>();
		var enemy = Get<EnemyControl>();
		var swings = new HashSet<string>();
		// Waits for the enemy to be attacking and to have taken damage, which together show the
		// fight is under way.
		Assert.True(WaitUntil(() => enemy.NowAttack && enemy.currentHp < enemy.HP, 40f));
		// The stage 1 enemy has 100 HP, and the stage 2 enemy below has 150.
		Assert.Equal(("Stage 1", 100L), (Get<StageControl>().StageText.text, enemy.HP));
		Assert.Contains(Get<DamageTextPool>().GetComponentsInChildren<Text>(), t => long.Parse(t.text) > 0);
		// Records the hero animator's last trigger every frame until the enemy dies. The set keeps
		// distinct names, so two or more starting with Attack means more than one attack animation
		// was used.
		Assert.True(WaitUntil(() => { swings.Add(hero.GetComponent<Animator>().LastTrigger); return GameData.enemyDied; }, 20f));
		Assert.True(swings.Count(s => s.StartsWith("Attack")) >= 2);
		// The kill leaves 4 active drops, which appear as 4/100 in the bag after the stage
		// changes.
		Assert.Equal(4, GameHost.All("ItemThrow").Count(i => i.gameObject.activeInHierarchy));
		Assert.True(WaitUntil(() => GameData.CurrentStage == 2, 20f));
		Host.Wait(1f);
		Assert.Equal((4, "4/100"), (ItemData.BagCurrentCapacity, Get<BagControl>().BagCapacityLabel2.text));
		Assert.Equal(("Stage 2", 150L), (Get<StageControl>().StageText.text, enemy.HP));
	}

	[Fact]
	public void BossStageShowsTheTypoAndTheHelperCatchesTheFairyAndTheThemeChanges()
	{
		// Stage 10 is a boss stage, and the equipment and HP level are set before the save so the
		// hero can win it.
		Resume(10, () => { EquipData.Instance.SetCurrentEquip(EquipData.EquipType.futureFighter); GameData.HeroHpLv = 20; });
		var stage = Get<StageControl>();
		var land = Get<BackgroundScrollControl>().LandScroll;
		Sprite[] theme1 = ((BackgroundTheme)GameHost.Find("BackgroundTheme#1")).LandScape;
		Assert.True(Get<EnemyControl>().isBoss && stage.BossTypoEffect.activeSelf);
		// The wall images are compared by array reference. During the boss they are not theme 1's
		// array, and once stage 11 starts they are that same array again.
		Assert.NotSame(theme1, land.WallImages);
		Assert.True(WaitUntil(() => GameData.enemyDied, 40f));
		// The kill shows the fairy. The helper's catch is then checked by the talk line and a
		// fairy count of 1 once stage 11 is reached.
		Assert.True(FariyEffectControl.current.FairyImage.activeSelf);
		Assert.True(WaitUntil(() => GameData.CurrentStage == 11, 60f));
		Assert.True(Logged("[talk] fairy: You reached stage 10!") && GameData.FairyCount == 1);
		Assert.False(FariyEffectControl.current.FairyImage.activeSelf || stage.BossTypoEffect.activeSelf);
		Assert.Same(theme1, land.WallImages);
	}

	[Fact]
	public void HeroDeathRevivesAtTheFirstStageOfTheBlockOfTen()
	{
		// With default levels at stage 27, the hero is expected to die within 120 s.
		Resume(27);
		var hero = Get<HeroControl>();
		Assert.True(WaitUntil(() => hero.Die, 120f));
		Assert.Equal("Die", hero.GetComponent<Animator>().LastTrigger);
		Assert.True(Logged("[chat] hero: I need a moment to recover..."));
		// A heal potion tapped while the hero is dead does not heal: HP stays at 0.
		Run("tap BerserkBtn#1.BtnClicked");
		Assert.Equal(0, hero.currentHp);
		// The revive moves the hero to stage 21, the first of the block 21 to 30, with full HP.
		Assert.True(WaitUntil(() => GameData.CurrentStage == 21, 10f));
		Assert.True(!hero.Die && hero.currentHp == hero.HP);
		Assert.Equal("Stage 21", Get<StageControl>().StageText.text);
	}

	[Fact]
	public void TouchingADroppedItemBagsItAtOnceAndTheHelperRunsToIt()
	{
		Random.InitState(1);
		Start();
		var slave = Get<SlaveControl>();
		List<ItemThrow> items = null;
		// Waits until exactly four drops are active, show their indicator and carry the Item tag,
		// which are the four stage 1 drops still on the ground.
		Assert.True(WaitUntil(() => (items = GameHost.All("ItemThrow").Cast<ItemThrow>()
			.Where(i => i.gameObject.activeInHierarchy && i.Indicator.activeSelf && i.tag == "Item").ToList()).Count == 4, 60f));
		// The item farthest from the helper is chosen and then touched by its index in the full
		// ItemThrow list.
		ItemThrow far = items.OrderBy(i => (i.transform.position - slave.transform.position).sqrMagnitude).Last();
		int bag = ItemData.BagCurrentCapacity, stage = GameData.CurrentStage;
		Run("touch ItemThrow#" + GameHost.All("ItemThrow").IndexOf(far));
		Assert.Equal(bag + 1, ItemData.BagCurrentCapacity);
		// The touched item is the only one with canTouch cleared, which identifies it without
		// relying on its position.
		ItemThrow touched = items.Single(i => !i.canTouch);
		Host.Step();
		// One frame after the touch, the helper's Move animator parameter is 1.5.
		Assert.Equal(1.5f, slave.GetComponent<Animator>().GetFloat("Move"));
		Assert.True(WaitUntil(() => !touched.gameObject.activeSelf, 5f));
		Assert.True(WaitUntil(() => GameData.CurrentStage == stage + 1, 30f));
		Host.Wait(1f);
		// The touched item is counted once: stage 1 ends with 4 * 1 = 4 items, not 5.
		Assert.Equal(4 * stage, ItemData.BagCurrentCapacity);
	}

	[Fact]
	public void FullBagStopsTheHelperUntilGoldBuysMoreRoom()
	{
		// A bag at 98 of 100 fills after two more drops, and 50 gold is not enough for the bag
		// upgrade.
		Resume(1, () => { ItemData.BagCurrentCapacity = 98; ItemData.AddGold(50); });
		var slave = Get<SlaveControl>().transform;
		Assert.True(WaitUntil(() => BagControl.BagIsFull, 60f));
		Assert.True(Logged("[chat] manager: The bag is full! Sell some items."));
		Host.Wait(1f);
		Vector3 at = slave.position;
		Host.Wait(5f);
		// While the bag is full the helper must not move; its position is compared exactly after 5
		// s.
		Assert.Equal(at, slave.position);
		// With 50 gold the upgrade is refused, and both the limit (100) and the gold (50) stay.
		// With another 50 the upgrade takes all 100 and adds BagUpgradeAmount.
		Run("tap BagUpgradeCell.UpgradeBtn");
		Assert.Equal((100, 50L), (ItemData.BagMaxCapacity, ItemData.CurrentGold));
		Assert.Equal("100 + " + UpgradeData.BagUpgradeAmount, Label("BagUpgradeCell", "NextCapacity").text);
		ItemData.AddGold(50);
		Run("tap BagUpgradeCell.UpgradeBtn");
		Assert.Equal((100 + UpgradeData.BagUpgradeAmount, 0L), (ItemData.BagMaxCapacity, ItemData.CurrentGold));
		Assert.False(BagControl.BagIsFull);
		Assert.True(WaitUntil(() => GameData.CurrentStage == 2, 30f));
	}

	[Fact]
	public void EquipmentUpgradeSpendsTheListedItemsAndReskinsAStrongerHero()
	{
		// 20 Wood, 10 Stone and 4 Metal make 34 bag items. The first tap is refused because the
		// bag still holds 34, and one more Metal lets the second tap use all of them.
		Resume(1, () => { Add(20, "Wood"); Add(10, "Stone"); Add(4, "Metal"); });
		var hero = Get<HeroControl>();
		Assert.Equal("Attack 10 Critical 5%", hero.HeroDamageLabel.text);
		Run("tap EquipUpgradeCell#0.UpgradeBtnClicked");
		Assert.Equal(34, ItemData.BagCurrentCapacity);
		Add(1, "Metal");
		Run("tap EquipUpgradeCell#0.UpgradeBtnClicked");
		Assert.Equal(0, Owned("Wood") + Owned("Stone") + Owned("Metal"));
		Assert.True(Get<HeroTypeSetting>().newEquipObject.activeSelf);
		// The new-equipment effect runs for several seconds before the hero switches to the new
		// set with higher attack and critical.
		Host.Wait(9f);
		Assert.Equal(EquipData.EquipType.darkWarrior, EquipData.Instance.getCurrentEquip());
		Assert.Equal("Attack 42 Critical 6%", hero.HeroDamageLabel.text);
		// The hero's first sprite is compared by reference with the first sprite of the new set.
		Assert.Same(EquipData.Instance.darkWarrior[0], hero.HeroSprites[0].sprite);
	}

	[Fact]
	public void DealSkillCellsSpendItemsAndRaiseTheDealLevel()
	{
		Resume(1, () => { Add(12, "Wood"); Add(23, "Stone"); });
		// Deal level 1 takes 5 Wood and 10 Stone, so 12 and 23 become 7 and 13.
		Run("tap EquipUpgradeCell#1.UpgradeBtnClicked");
		Assert.Equal(1, GameData.currentDealLv);
		Assert.Equal((7, 13), (Owned("Wood"), Owned("Stone")));
		Assert.Equal("Deal Lv 1", ((EquipUpgradeCell)GameHost.Find("EquipUpgradeCell#1")).CurrentEquipLabel.text);
		// Reactivating the deal cell redraws it for the current level before its button is used.
		// Of the two taps only one can pay, using the remaining 7 Wood and 13 Stone for level 2.
		var deal = Get<DealUpgradeCell>().gameObject;
		deal.SetActive(false);
		deal.SetActive(true);
		Run("tap DealUpgradeCell.UpgradeBtnClicked", "tap DealUpgradeCell.UpgradeBtnClicked");
		Assert.Equal(2, GameData.currentDealLv);
		Assert.Equal((0, 0), (Owned("Wood"), Owned("Stone")));
		// The cell's cap of 30 holds, even with the last level's items owned twice.
		GameData.currentDealLv = 29;
		// Level 30 costs 63 Bone and 97 Diamond, so 126 and 194 could pay twice. The second tap is
		// refused at the cap, and half of each is left.
		Add(126, "Bone");
		Add(194, "Diamond");
		deal.SetActive(false);
		deal.SetActive(true);
		Run("tap DealUpgradeCell.UpgradeBtnClicked", "tap DealUpgradeCell.UpgradeBtnClicked");
		Assert.Equal(30, GameData.currentDealLv);
		Assert.Equal((63, 97), (Owned("Bone"), Owned("Diamond")));
	}

	[Fact]
	public void PotionsHealOrEnrageTheHeroThenCoolDown()
	{
		// The heal is tested on a hurt hero, so the test first waits up to 120 s for damage.
		Resume(27, () => GameData.HeroHpLv = 10);
		var hero = Get<HeroControl>();
		var potion = (BerserkBtn)GameHost.Find("BerserkBtn#1");
		Assert.True(WaitUntil(() => hero.currentHp < hero.HP, 120f));
		Run("tap BerserkBtn#1.BtnClicked");
		// The heal restores full HP and starts a 30 s cooldown. The enrage potion then doubles
		// attack from 10 to 20, and its label shows 05:00.
		Assert.Equal(hero.HP, hero.currentHp);
		Assert.Equal("00:30", potion.TimerLabel.text);
		Run("tap BerserkBtn#0.BtnClicked");
		Assert.Equal("Attack 20 Critical 5%", hero.HeroDamageLabel.text);
		Assert.Equal("05:00", ((BerserkBtn)GameHost.Find("BerserkBtn#0")).TimerLabel.text);
		Host.Wait(2f);
		// Tapped again 2 s later, the heal is refused and its timer reads 00:28. By 18 s after
		// that, the attack is back at 10.
		Run("tap BerserkBtn#1.BtnClicked");
		Assert.Equal("00:28", potion.TimerLabel.text);
		Host.Wait(18f);
		Assert.Equal("Attack 10 Critical 5%", hero.HeroDamageLabel.text);
	}

	[Fact]
	public void Stage1000PlaysTheEndingThenStartsAnew()
	{
		// Attack and HP level 1000 with helper speed 10 are set so stage 1000 is cleared within
		// the waits below.
		Resume(1000, () => { GameData.HeroAttackLV = 1000; GameData.HeroHpLv = 1000; GameData.SlaveSpeedLv = 10; });
		var stage = Get<StageControl>();
		Assert.True(WaitUntil(() => stage.NowEnding, 90f));
		Assert.True(WaitUntil(() => stage.Logo.activeSelf, 20f));
		// The ending runs in order: ending flag, logo, talk line, credits with their text, then
		// stage 1001 and the closing talk.
		Assert.True(Logged("[talk] hero: The world is safe again."));
		Assert.True(WaitUntil(() => stage.EndingCredit.activeSelf, 10f));
		Assert.Equal("Thanks for playing", stage.EndingText.text);
		Assert.True(WaitUntil(() => GameData.CurrentStage == 1001, 40f));
		Assert.True(TutorialChat.EndingShowed && Logged("[talk] hero: A new journey begins."));
	}

	[Fact]
	public void FairiesFillTheGoldPotAndATapPaysItOutWithCoins()
	{
		// Two fairies make the pot visible and fill it. A 5 s wait adds between 4 and 6 accruals
		// of 2 * FairyRewardGoldBaseAmount, allowing one accrual of slack either way.
		Resume(1, () => GameData.FairyCount = 2);
		var pot = Get<FariyRewardControl>();
		Assert.True(pot.FariyRewardObject.activeSelf);
		long before = GameData.FairyRewardAmount;
		Host.Wait(5f);
		long amount = GameData.FairyRewardAmount;
		Assert.InRange(amount - before, 4 * 2 * UpgradeData.FairyRewardGoldBaseAmount, 6 * 2 * UpgradeData.FairyRewardGoldBaseAmount);
		Assert.Equal(amount.ToString(), pot.RewardGoldAmount.text);
		// Collecting empties the pot at once and shows coin effects, and the full amount reaches
		// the gold within the next 2.5 s.
		Run("tap FariyRewardControl.GetRewardAmount");
		Assert.Equal(0, GameData.FairyRewardAmount);
		Host.Wait(0.5f);
		Assert.Contains(GameHost.All("CoinEffect"), c => c.gameObject.activeInHierarchy);
		Host.Wait(2f);
		Assert.Equal(amount, ItemData.CurrentGold);
		// Fairies gone and back (time travel, then a catch): still one accrual a second.
		GameData.FairyCount = 0;
		// Dropping the count to 0 and raising it again must leave the gain over 5 s in the same
		// range as before.
		GameData.FairyCount = 2;
		before = GameData.FairyRewardAmount;
		Host.Wait(5f);
		Assert.InRange(GameData.FairyRewardAmount - before, 4 * 2 * UpgradeData.FairyRewardGoldBaseAmount, 6 * 2 * UpgradeData.FairyRewardGoldBaseAmount);
		// A pot past the int range is paid out in the same time as a small one.
		GameData.FairyRewardAmount = 100000000000L;
		long gold = ItemData.CurrentGold;
		Run("tap FariyRewardControl.GetRewardAmount");
		Host.Wait(2.5f);
		Assert.Equal(gold + 100000000000L, ItemData.CurrentGold);
	}
}
