/*
 * Checks the spell menu and the fairy shop. Equip drives ManageMagicList as the player would:
 * passives move or swap between slots, their bonus counts once, actives swap the same way, and an
 * ultimate fills Active slot 4. The fairy tests spend dust on seeded summons that raise a fairy's
 * level and equip a fairy's bonus. They also check that repeated summons end once all fairies are
 * at level 3, and that the room's fairy story runs only once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SpellMenuTests
{
	public SpellMenuTests() { World.Reset(); }

	// What the player taps: the slot's icon opens the list, an entry is chosen, then confirmed.
	static void Equip(string type, int slot, int replaceID, int magicID)
	{
		// replaceID names the spell already in the slot, 0 for an empty one; magicID picks the
		// list entry, which must exist or First throws.
		ManageMagicList list = ManageMagicList.Instance;
		list.SettingMagic(type, slot, replaceID);
		list.magicList.First(e => e.magicID == magicID).SelectMagic();
		list.ReplaceMagic();
		list.EnablePress();
	}

	[Fact]
	public void SpellsGoIntoTheirSlotsAndAPassiveCountsOnce()
	{
		CharacterBehavior player = World.Town();
		Menu menu = World.MenuScreen();
		DataMagic magic = DataMagic.Instance;
		// Spells are marked learned by index, which ConvertIDToIndex looks up from ID and type.
		foreach (int id in new[] { 1001, 1004 }) magic.passiveMagic[magic.ConvertIDToIndex(id, "Passive")].isLearn = true;
		foreach (int id in new[] { 2001, 2002, 2101 }) magic.activeMagic[magic.ConvertIDToIndex(id, "Active")].isLearn = true;

		// Passive 1001 adds 20 HP, so hpMax goes from 50 to 70.
		Equip("Passive", 1, 0, 1001);
		Assert.Equal(1001, magic.FindSelectID(1, "Passive"));
		Assert.Equal(20, player.passiveStat.hp);
		Assert.Equal(70, player.hpMax);
		Assert.Equal("Freezing Heart", menu.passive01.spriteName);

		// Equipping the same passive in slot 2 moves it there and empties slot 1, and the 20 HP is
		// still counted once.
		Equip("Passive", 2, 0, 1001);
		Assert.Equal(1001, magic.FindSelectID(2, "Passive"));
		Assert.Equal(0, magic.FindSelectID(1, "Passive"));
		Assert.Equal(20, player.passiveStat.hp);

		// Putting 1001 into slot 1 over 1004 swaps them, so 1004 goes to slot 2, where 1001 was;
		// both bonuses hold, 20 HP and 5 AT.
		Equip("Passive", 1, 0, 1004);
		Equip("Passive", 1, 1004, 1001);
		Assert.Equal(1001, magic.FindSelectID(1, "Passive"));
		Assert.Equal(1004, magic.FindSelectID(2, "Passive"));
		Assert.Equal(20, player.passiveStat.hp);
		Assert.Equal(5, player.passiveStat.at);

		// The -99 entry empties slot 1 and removes 1001's HP bonus.
		Equip("Passive", 1, 1001, -99);
		Assert.Equal(0, magic.FindSelectID(1, "Passive"));
		Assert.Equal(0, player.passiveStat.hp);

		// Actives swap the same way: 2001 put into slot 2 over 2002 sends 2002 to slot 1.
		Equip("Active", 1, 0, 2001);
		Equip("Active", 2, 0, 2002);
		Equip("Active", 2, 2002, 2001);
		Assert.Equal(2001, magic.FindSelectID(2, "Active"));
		Assert.Equal(2002, magic.FindSelectID(1, "Active"));
		Assert.Equal("Fireball", menu.active02.spriteName);

		// The ultimate is stored as Active slot 4 and enables burst.
		Equip("Ultimate", 1, 0, 2101);
		Assert.Equal(2101, magic.FindSelectID(4, "Active"));
		Assert.Equal("Inferno", menu.special.spriteName);
		Assert.True(player.canUseBurst);
	}
}

public class FairyTests
{
	public FairyTests() { World.Reset(); }

	/// <summary>
	/// Seven fairy sets are wired, with fairySprite padded with nulls to the same count.
	/// </summary>
	static FairyShop Shop()
	{
		return World.Build<FairyShop>("Fairy Shop", f =>
		{
			NpcMessage keeper = f.gameObject.AddComponent<NpcMessage>();
			keeper.messageSet.Add(World.Line("Flamy", "Not enough dust."));
			f.mainFairy = f.gameObject.AddComponent<SpriteRenderer>();
			for (int i = 0; i < 7; i++)
			{
				f.fairySet.Add(World.Wire(new FairyShop.FairySet(), f));
				f.fairySprite.Add(null);
			}
		}, GameObject.Find("UI Root").transform);
	}

	[Fact]
	public void DustSummonsRaiseAFairyAndTheChosenOneGivesItsBonus()
	{
		CharacterBehavior player = World.Town();
		FairyShop shop = Shop();
		DataMaterial data = DataMaterial.Instance;
		// Dust is material[34] here; each summon is expected to cost 10, and the gacha stone's
		// trigger opens the shop showing 25.
		data.material[34].ItemAmount = 25;
		World.Enter(World.Make<DetectGacha>("Gacha Stone"), player);
		ControlMessageBox.Instance.InteractOBJ();
		Assert.Equal("25", shop.currentDust.text);

		// Seed 2 is replayed so the summon picks the same index as this Range draw.
		Random.InitState(2);
		int picked = Random.Range(0, 7);
		Random.InitState(2);
		shop.Gacha();
		Assert.Equal(15, data.material[34].ItemAmount);
		EngineHost.Run(3f);
		Assert.Equal(1, DataFairy.Instance.fairyData[picked].fairyLv);
		shop.ConfirmFairy();
		shop.Gacha();
		EngineHost.Run(3f);
		shop.ConfirmFairy();
		Assert.Equal(5, data.material[34].ItemAmount);
		// With 5 dust left, the third summon takes nothing and shows "Not enough dust.".
		shop.Gacha();
		Assert.Equal(5, data.material[34].ItemAmount);
		EngineHost.Step();
		Assert.Equal("Not enough dust.", ControlMessageBox.Instance.messageText.text);

		// Selecting fairy index 1 at level 2 gives selectID 8002, and BackButton applies a 0.10
		// MP-cost cut and saves. Selecting it again clears selectID, and the bonus is gone after
		// UpdateAttribute.
		DataFairy.Instance.fairyData[1].fairyLv = 2;
		shop.SelectFairy02();
		Assert.Equal(8002, DataFairy.Instance.selectID);
		Resources.Supply("PetAnimator/Fairy").AddComponent<Animator>();
		shop.BackButton();
		Assert.Equal(0.10f, player.fairyBoost.boostMPDec, 3);
		Assert.NotNull(DataFairy.Instance.saveFairy);
		shop.SelectFairy02();
		Assert.Equal(0, DataFairy.Instance.selectID);
		player.UpdateAttribute();
		Assert.Equal(0f, player.fairyBoost.boostMPDec);
	}

	[Fact]
	public void ASummonKeepsTheEquippedFairysBonus()
	{
		CharacterBehavior player = World.Town();
		FairyShop shop = Shop();
		DataMaterial.Instance.material[34].ItemAmount = 10;
		DataFairy.Instance.fairyData[3].fairyLv = 2;
		shop.OpenFairyShop();
		shop.SelectFairy04();
		int seed = 0;
		// Seeds are tried one by one until the draw is 5, so the summon lands on fairy index 5
		// while fairy index 3 stays equipped.
		do Random.InitState(++seed); while (Random.Range(0, 7) != 5);
		Random.InitState(seed);
		shop.Gacha();
		EngineHost.Run(3f);
		shop.ConfirmFairy();
		Assert.Equal(1, DataFairy.Instance.fairyData[5].fairyLv);
		Assert.EndsWith(" + 10%", shop.descriptFairy.text);
		Resources.Supply("PetAnimator/Fairy").AddComponent<Animator>();
		shop.BackButton();
		// The CT bonus comes from the equipped fairy, not from the one just summoned.
		Assert.Equal(0.1f, player.fairyBoost.boostCTDec, 3);
		Assert.Equal(0f, player.fairyBoost.boostCDDec);

		// Summoning again before confirming, once every fairy is at level 3, still ends.
		foreach (DataFairy.FairyData fairy in DataFairy.Instance.fairyData) fairy.fairyLv = 3;
		// One fairy is left at level 2 with 20 dust, enough for two summons; the asserts expect
		// the dust to be spent and every fairy to end at level 3.
		DataFairy.Instance.fairyData[6].fairyLv = 2;
		DataMaterial.Instance.material[34].ItemAmount = 20;
		shop.Gacha();
		EngineHost.Run(3f);
		shop.Gacha();
		EngineHost.Run(3f);
		Assert.Equal(0, DataMaterial.Instance.material[34].ItemAmount);
		Assert.All(DataFairy.Instance.fairyData, f => Assert.Equal(3, f.fairyLv));
	}

	[Fact]
	public void TheFirstVisitToTheRoomRunsTheFairyStoryOnce()
	{
		CharacterBehavior player = World.Town();
		// At Rank 3, the first door entry hides the controls and shows Flamy's line after 6.5 s.
		// After the choice, fairy 0 is at level 1, selectID is 8001, the story is disabled and the
		// controls return. A second entry keeps the controls shown.
		player.GetComponent<PlayerAvatar>().playerRank = PlayerRank.Rank3;
		World.Bound(World.Level("School", "Room"), "RoomBounds");
		World.Make<Transform>("Gacha").tag = "Gacha";
		NpcMessage flamy = World.Build<NpcMessage>("Flamy", n =>
		{
			n.gameObject.AddComponent<SpriteRenderer>();
			n.messageSet.Add(World.Line("Flamy", "Hello!"));
		});
		flamy.tag = "Flamy";
		Resources.Supply("PetAnimator/Fairy").AddComponent<Animator>();
		Warp door = World.Build<Warp>("Room Door", w => { w.enableName = "Room"; w.boundName = "RoomBounds"; });

		World.Enter(door, player);
		ControlMessageBox.Instance.InteractOBJ();
		Assert.False(ControlGUI.Instance.controller.activeSelf);
		EngineHost.Run(6.5f);
		Assert.Equal("Hello!", ControlMessageBox.Instance.messageText.text);
		ControlMessageBox.Instance.DecisionButtonI();
		EngineHost.Run(2.5f);
		Assert.Equal(1, DataFairy.Instance.fairyData[0].fairyLv);
		Assert.Equal(8001, DataFairy.Instance.selectID);
		Assert.True(DataFairy.Instance.disableFairyStory);
		Assert.True(ControlGUI.Instance.controller.activeSelf);

		World.Enter(door, player);
		ControlMessageBox.Instance.InteractOBJ();
		EngineHost.Run(1.5f);
		Assert.True(ControlGUI.Instance.controller.activeSelf);
	}
}
