/*
 * Sets up the forge menu's smith lines, option icons and enhance tables, then checks the rerolls
 * it pays for in gold, enhancing with Forge Stone I, the enhance cap per rank and which armor
 * options are offered. Forge fills the menu before each test. Said reads the smith's reply after
 * one step and closes it, so each check of a reply follows the action that prompts it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ForgeTests
{
	public ForgeTests() { World.Reset(); }

	static ForgeMenu Forge(CharacterBehavior player)
	{
		ForgeMenu forge = GameObject.Find("UI Root/Forge").GetComponent<ForgeMenu>();
		foreach (string text in new[] { "Not enough gold.", "Done!", "Not enough materials.", "That is the limit for now." })
			forge.npcMessage.messageSet.Add(World.Line("Smith", text));
		World.Make<NpcMessage>("Grey").tag = "NPC-Grey";
		World.At<UILabel>("UI Root/Forge/Forge Menu/Reset Option/Label");
		for (int i = 0; i < 3; i++)
		{
			UI2DSprite icon = World.Child(forge, "Option" + i).AddComponent<UI2DSprite>();
			World.Child(icon, "Label").AddComponent<UILabel>();
			forge.enhanceIcon.Add(icon);
		}
		// All six weapon options add Attack at 3, 4, 5, 6 or 7 percent. Of the twenty armor
		// options, all are StatDef except option 17, which is ResBurn.
		for (int i = 0; i < 6; i++)
			forge.enhanceOptionW.Add(new ForgeMenu.EnhanceOption { enhanceCode = "StatAttack", description = "Attack", descriptionTH = "Attack", enhanceAmount = { 3, 4, 5, 6, 7 } });
		for (int i = 0; i < 20; i++)
			forge.enhanceOptionA.Add(new ForgeMenu.EnhanceOption { enhanceCode = i == 17 ? "ResBurn" : "StatDef", description = "Opt" + i, descriptionTH = "Opt" + i, enhanceAmount = { 10, 10, 10, 10, 10 } });
		forge.effectForge.AddComponent<ParticleSystem>();
		forge.iconEquipTrans.position = forge.effectForge.transform.position + Vector3.right;
		return forge;
	}

	// What the smith says, then the player closes the box with its End button.
	static string Said()
	{
		EngineHost.Step();
		string text = ControlMessageBox.Instance.messageText.text;
		ControlMessageBox.Instance.DecisionButtonI();
		EngineHost.Run(1f);
		return text;
	}

	[Fact]
	public void RerollCostsGoldAndEnhancingSpendsMaterialsForTheStat()
	{
		CharacterBehavior player = World.Town();
		ForgeMenu forge = Forge(player);
		DataMaterial data = DataMaterial.Instance;
		// The checks treat material[0] as the gold that rerolls cost.
		data.material[0].ItemAmount = 30;
		data.material[data.ConvertNameToIndex("Forge Stone I")].ItemAmount = 7;
		int at = player.summaryStat.at;

		forge.OpenShop();
		forge.SelectForgeWeapon();
		Assert.Equal("20", World.At<UILabel>("UI Root/Forge/Forge Menu/Reset Option/Label").text);
		Assert.Equal("0 / 5", forge.maxEnhanceLabel.text);
		// The first reroll takes 20 of the 30 gold. The second, with only 10 left, is refused and
		// the gold stays at 10.
		forge.RandomEnhance();
		Assert.Equal(10, data.material[0].ItemAmount);
		Assert.Equal("Attack + 3%", forge.enhanceIcon[0].GetComponentInChildren<UILabel>().text);
		Assert.Equal("Forge Stone I    (7/5)", forge.materialReqLabel1.text);
		forge.RandomEnhance();
		Assert.Equal(10, data.material[0].ItemAmount);
		Assert.Equal("Not enough gold.", Said());

		// Enhancing takes 5 of the 7 Forge Stone I. After 1.5 s it adds the 3 percent option as 3
		// equipment attack, raises the level to 1 and lifts the reroll price label from 20 to 30.
		forge.Enhance();
		Assert.Equal(2, data.material[data.ConvertNameToIndex("Forge Stone I")].ItemAmount);
		EngineHost.Run(1.5f);
		Assert.Equal(3, player.equipStat.at);
		Assert.Equal(at + 3, player.summaryStat.at);
		Assert.Equal(1, forge.currentWeaponEn);
		Assert.Equal("30", World.At<UILabel>("UI Root/Forge/Forge Menu/Reset Option/Label").text);
		Assert.Equal("Done!", Said());

		// With 2 stones left the next enhance fails for materials. At level 5 the cap reply is
		// given instead, and attack stays at 3.
		forge.RandomEnhanceFree();
		forge.Enhance();
		Assert.Equal("Not enough materials.", Said());
		forge.currentWeaponEn = 5;
		forge.UpdateRankPlayer();
		forge.Enhance();
		Assert.Equal("That is the limit for now.", Said());
		Assert.Equal(3, player.equipStat.at);
	}

	[Fact]
	public void EachRankForgesUpToTheCapItsLabelShows()
	{
		CharacterBehavior player = World.Town();
		ForgeMenu forge = Forge(player);
		player.GetComponent<PlayerAvatar>().playerRank = PlayerRank.Rank4;
		forge.OpenShop();
		// At Rank4 the label shows a cap of 10. Level 5 runs into the material check, and level 10
		// hits the cap.
		forge.currentWeaponEn = 5;
		forge.SelectForgeWeapon();
		Assert.Equal("5 / 10", forge.maxEnhanceLabel.text);
		forge.Enhance();
		Assert.Equal("Not enough materials.", Said());
		forge.currentWeaponEn = 10;
		forge.UpdateRankPlayer();
		forge.Enhance();
		Assert.Equal("That is the limit for now.", Said());

		// Rank1 with armor at level 20 is still expected to get the material reply.
		player.GetComponent<PlayerAvatar>().playerRank = PlayerRank.Rank1;
		forge.currentArmorEn = 20;
		forge.SelectForgeArmor();
		forge.Enhance();
		Assert.Equal("Not enough materials.", Said());
	}

	[Fact]
	public void AResistForgedOnceIsStillOfferedUntilItsCapOf100()
	{
		CharacterBehavior player = World.Town();
		ForgeMenu forge = Forge(player);
		player.equipStat.elementEnchance.burnResist = 10;
		player.equipStat.elementEnchance.freezeResist = 100;
		forge.OpenShop();
		forge.SelectForgeArmor();
		var offered = new System.Collections.Generic.HashSet<string>();
		// Sixty free rerolls collect the first word of every offered label. Opt17 and Opt19 must
		// turn up, and Opt18 must never.
		for (int i = 0; i < 60; i++)
		{
			forge.RandomEnhanceFree();
			foreach (UI2DSprite icon in forge.enhanceIcon) offered.Add(icon.GetComponentInChildren<UILabel>().text.Split(' ')[0]);
		}
		Assert.Contains("Opt17", offered);
		Assert.DoesNotContain("Opt18", offered);
		Assert.Contains("Opt19", offered);
	}
}
