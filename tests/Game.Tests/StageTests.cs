using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Random = UnityEngine.Random;

public class StageTests : GameTest
{
	static T Get<T>() where T : Component => (T)GameHost.Find(typeof(T).Name);

	/// <summary>Steps frame by frame until the condition holds; false after the time is up.</summary>
	bool WaitUntil(Func<bool> done, float seconds)
	{
		for (float t = 0f; t < seconds; t += GameHost.FrameStep)
		{
			if (done())
				return true;
			Host.Step();
		}
		return done();
	}

	/// <summary>A saved game resumed at the given stage and equipment, the tutorial already seen.</summary>
	void Resume(int stage, EquipData.EquipType equip, int hpLv = 0)
	{
		Start();
		GameData.CurrentStage = stage;
		GameData.HeroHpLv = hpLv;
		TutorialChat.FirstTimeLoaded = false;
		EquipData.Instance.SetCurrentEquip(equip);
		Run("quit");
		Random.InitState(1);
		Start(6f);
	}

	[Fact]
	public void StageBattleKillsTheEnemyCollectsTheDropsAndGoesOn()
	{
		Random.InitState(1);
		Start();
		var stage = Get<StageControl>();
		var hero = Get<HeroControl>();
		var enemy = Get<EnemyControl>();
		var swings = new HashSet<string>();
		Assert.True(WaitUntil(() => enemy.NowAttack && enemy.currentHp < enemy.HP, 40f));
		Assert.Equal("Stage 1", stage.StageText.text);
		Assert.Equal(100, enemy.HP);
		Assert.Contains(Get<DamageTextPool>().GetComponentsInChildren<Text>(), t => long.Parse(t.text) > 0);
		Assert.True(WaitUntil(() => { swings.Add(hero.GetComponent<Animator>().LastTrigger); return GameData.enemyDied; }, 20f));
		Assert.True(swings.Count(s => s == "Attack1" || s == "Attack2" || s == "Attack3") >= 2);
		Assert.Equal(0, enemy.currentHp);
		Assert.Equal(4, GameHost.All("ItemThrow").Count(i => i.gameObject.activeInHierarchy));
		Assert.True(WaitUntil(() => GameData.CurrentStage == 2, 20f));
		Host.Wait(1f);
		Assert.Equal(4, ItemData.BagCurrentCapacity);
		Assert.Equal(4, Enum.GetNames(typeof(ItemData.ItemSort)).Sum(n => ItemData.Instance.getOwnedItemCount(n)));
		Assert.Equal("4/100", Get<BagControl>().BagCapacityLabel2.text);
		Assert.False(GameData.enemyDied);
		Assert.Equal(150, enemy.HP);
		Assert.Equal("Stage 2", stage.StageText.text);
	}

	[Fact]
	public void BossStageShowsTheTypoAndTheHelperCatchesTheFairyAndTheThemeChanges()
	{
		Resume(10, EquipData.EquipType.futureFighter, 20);
		var stage = Get<StageControl>();
		var background = Get<BackgroundScrollControl>();
		Assert.True(Get<EnemyControl>().isBoss);
		Assert.True(stage.BossTypoEffect.activeSelf);
		Assert.NotSame(((BackgroundTheme)GameHost.Find("BackgroundTheme#1")).LandScape, background.LandScroll.WallImages);
		Assert.True(WaitUntil(() => GameData.enemyDied, 40f));
		Assert.True(FariyEffectControl.current.FairyImage.activeSelf);
		Assert.True(WaitUntil(() => GameData.CurrentStage == 11, 60f));
		Assert.True(Logged("[talk] fairy: You reached stage 10!"));
		Assert.Equal(1, GameData.FairyCount);
		Assert.False(FariyEffectControl.current.FairyImage.activeSelf);
		Assert.Same(((BackgroundTheme)GameHost.Find("BackgroundTheme#1")).LandScape, background.LandScroll.WallImages);
		Assert.False(stage.BossTypoEffect.activeSelf);
	}

	[Fact]
	public void HeroDeathRevivesAtTheFirstStageOfTheBlockOfTen()
	{
		Resume(27, EquipData.EquipType.awakening);
		var hero = Get<HeroControl>();
		Assert.True(WaitUntil(() => hero.Die, 120f));
		Assert.Equal("Die", hero.GetComponent<Animator>().LastTrigger);
		Assert.True(Logged("[chat] hero: I need a moment to recover..."));
		Assert.True(WaitUntil(() => GameData.CurrentStage == 21, 10f));
		Assert.False(hero.Die);
		Assert.Equal(hero.HP, hero.currentHp);
		Assert.Equal("Stage 21", Get<StageControl>().StageText.text);
	}

	[Fact]
	public void TouchingADroppedItemBagsItAtOnceAndTheHelperRunsToIt()
	{
		Random.InitState(1);
		Start();
		var slave = Get<SlaveControl>();
		List<ItemThrow> items = null;
		Assert.True(WaitUntil(() => (items = GameHost.All("ItemThrow").Cast<ItemThrow>()
			.Where(i => i.gameObject.activeInHierarchy && i.Indicator.activeSelf).ToList()).Count == 4, 60f));
		ItemThrow far = items.OrderBy(i => (i.transform.position - slave.transform.position).sqrMagnitude).Last();
		int bag = ItemData.BagCurrentCapacity;
		Run("touch ItemThrow#" + GameHost.All("ItemThrow").IndexOf(far));
		Assert.Equal(bag + 1, ItemData.BagCurrentCapacity);
		Assert.False(far.canTouch);
		Host.Step();
		Assert.Equal(1.5f, slave.GetComponent<Animator>().GetFloat("Move"));
		Assert.True(WaitUntil(() => !far.gameObject.activeSelf, 5f));
		Assert.True(WaitUntil(() => GameData.CurrentStage == 2, 30f));
		Host.Wait(1f);
		Assert.Equal(4, ItemData.BagCurrentCapacity);
	}
}
