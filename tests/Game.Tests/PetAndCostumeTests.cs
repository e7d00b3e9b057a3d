/*
 * Drives the manager costume shop and the pet screen by scripted taps on a freshly started game.
 * Currencies are set directly on the static data classes, and results are read back from the same
 * statics and from scene labels. Every purchase and level therefore starts from the empty data
 * folder the base class creates.
 */
using System.Linq;
using Xunit;

public class PetAndCostumeTests : GameTest
{
	[Fact]
	public void BossTicketsBuyUpgradeAndPutOnACostumeThatChatsAtTheNextStage()
	{
		Start();
		TournamentData.BossTicket = 150;
		// With 150 boss tickets, cell 4 is refused with a popup that OK must close before the next
		// tap. Cell 3 is then bought after the right-hand confirm, and its price shows in the
		// count: 150 - 100 = 50.
		Run("tap ManagerCostumeScrollView.SetCells", "tap ManagerCostumeCell#4.BuyPutOnBtnClicked");
		Assert.True(Logged("Not enough boss tickets."));
		Run("tap PopUpControl.OKBtnClicked", "tap ManagerCostumeCell#3.BuyPutOnBtnClicked", "tap PopUpControl.RightBtnClicked");
		Assert.Equal(50, (int)TournamentData.BossTicket);
		Assert.True(ManagerCostumeData.CheckPurchasedCostume(ManagerCostumeData.ManagerCostume.King));
		Run("tap ManagerCostumeCell#3.PutOnBtnClicked", "tap PopUpControl.RightBtnClicked");
		Assert.Equal(ManagerCostumeData.ManagerCostume.King, ManagerCostumeData.currentCostume);
		// The manager's body sprite is compared by reference with the sprite held by the King's
		// costume unit.
		var unit = GameHost.All("ManagerCostumeUnit").Cast<ManagerCostumeUnit>().First(u => u.costume == ManagerCostumeData.ManagerCostume.King);
		Assert.Same(unit.Body, ManagerCostumeControl.current.Body.sprite);
		Assert.Equal("Wearing", ManagerCostumeScrollView.current.cells[3].BtnText.text);
		// The worn costume applies the level the shop shows, also right after an upgrade.
		Assert.Equal(ManagerCostumeData.dragonRate(ManagerCostumeData.ManagerCostume.King), ManagerCostumeData.dragonCriticalRate);
		TournamentData.BossTicket = 100;
		// Tapping the buy button on a costume already owned upgrades it: 100 tickets take the King
		// to level 1.
		Run("tap ManagerCostumeCell#3.BuyPutOnBtnClicked", "tap PopUpControl.RightBtnClicked");
		Assert.Equal(1, ManagerCostumeData.CustumeLv(ManagerCostumeData.ManagerCostume.King));
		Assert.Equal(ManagerCostumeData.dragonRate(ManagerCostumeData.ManagerCostume.King), ManagerCostumeData.dragonCriticalRate);
		// No chat line yet. It is expected only after the next stage starts, within 15 seconds.
		Assert.False(Logged("King costume"));
		int stage = GameData.CurrentStage;
		Run("tap StageControl.GoNextStage");
		Assert.Equal(stage + 1, GameData.CurrentStage);
		Host.Wait(15f);
		Assert.True(Logged("[chat] manager: How do I look in the King costume?"));
	}

	[Fact]
	public void PetUpgradeCostsTimeStonesAndEquippedPetsChangeBagAndHero()
	{
		Start();
		// Both pets are added directly, so the test does not depend on how pets are won.
		PetData.AddPets(PetData.PetSort.MiniManager);
		PetData.AddPets(PetData.PetSort.Knight);
		Run("tap PetControl.EquipPet MiniManager");
		Assert.Equal(200, ItemData.BagMaxCapacity);
		// With no time stones the upgrade is refused. After 150 are added it costs 100, leaving
		// 50, and level 2 raises the bag from 200 to 300 while the panel shows 400 for the next
		// level.
		Run("tap PetControl.ShowPetExplain MiniManager", "tap PetExplainView.UpgradeBtn");
		Assert.True(Logged("Not enough time stones."));
		ItemData.AddTimeStone(150);
		Run("tap PopUpControl.OKBtnClicked", "tap PetExplainView.UpgradeBtn", "tap PopUpControl.RightBtnClicked");
		Assert.Equal(2, PetData.GetPetLv(PetData.PetSort.MiniManager));
		Assert.Equal(50, ItemData.TimeStoneAmount);
		Assert.Equal(300, ItemData.BagMaxCapacity);
		Assert.Equal("400", PetControl.current.explainView.AmountText.text);
		// MiniManager is tapped again and the Knight is equipped, and the test expects the bag
		// back at 100 and the hero's attack at 310.
		Run("tap PetExplainView.Close", "tap PetControl.EquipPet MiniManager", "tap PetControl.EquipPet Knight");
		Assert.Equal(100, ItemData.BagMaxCapacity);
		Assert.Equal(310, HeroControl.current.AttackPoint);
	}
}
