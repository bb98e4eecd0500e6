/*
 * Checks CharacterBehavior's stat rules: spending and refunding status points in the menu, healing
 * caps, damage after defence and a random roll, and ailment resistance and timing. It also covers
 * burn ticks, death with and without auto resurrection, level-ups and status reset. World.Player
 * builds a bare player and World.Town adds the town around it, and most tests step once before
 * reading totals.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
	public PlayerTests() { World.Reset(); }

	[Fact]
	public void StatusPointsFromTheMenuRaiseTheTotals()
	{
		CharacterBehavior player = World.Town();
		player.statusPoint = 2;
		Menu menu = World.MenuScreen();
		EngineHost.Step();
		// Totals are read before spending, so the expectations are relative: one point in AT adds
		// 1 and one point in HP adds 5 to hpMax.
		int at = player.summaryStat.at, hpMax = player.hpMax;

		menu.OpenMenu();
		Assert.Equal("2", menu.pointRemain.text);
		menu.UpgradeAT();
		menu.UpgradeHP();
		Assert.Equal("0", menu.pointRemain.text);
		// DecreaseHP takes back the point just put in HP and UpgradeHP spends it again, so
		// ApplyStatus commits one AT and one HP.
		menu.DecreaseHP();
		menu.UpgradeHP();
		menu.ApplyStatus();
		menu.CloseMenu();

		Assert.Equal(0, player.statusPoint);
		Assert.Equal(at + 1, player.summaryStat.at);
		Assert.Equal(hpMax + 5, player.hpMax);
		Assert.Equal(player.hpMax, player.summaryStat.hp);
	}

	[Fact]
	public void HealingStopsAtTheMaxima()
	{
		CharacterBehavior player = World.Player();
		EngineHost.Step();
		// The bare player starts at 50 HP, so healing 15 from 10 gives 25 uncapped. Healing 100 MP
		// from 10 fills the gauge at 25, and healing 100 HP stops at 50.
		Assert.Equal(50, player.summaryStat.hp);
		player.summaryStat.hp = 10;
		player.summaryStat.mp = 10;
		player.hpText = World.Label("HP");
		player.mpGuage = World.Make<UISprite>("MP");
		player.Healing(15);
		player.HealingMP(100);
		Assert.Equal(25, player.summaryStat.hp);
		Assert.Equal("25/50", player.hpText.text);
		Assert.Equal(1f, player.mpGuage.fillAmount);
		Assert.Equal(25, player.summaryStat.mp);
		player.Healing(100);
		Assert.Equal(50, player.summaryStat.hp);
	}

	[Fact]
	public void HitsTakeDefenceAndLandAilmentsByTheirPercent()
	{
		CharacterBehavior player = World.Town();
		World.Quest();
		// Seeding twice replays the draw, so this roll is the one TakeDamage uses. Defence 5 comes
		// off before the roll: with a roll of 1.0, 25 damage leaves 50 - 20 = 30 HP.
		Random.InitState(1);
		float roll = Random.Range(0.8f, 1.2f);
		Random.InitState(1);
		player.TakeDamage(25, null, "Normal", string.Empty, 0, 0f, string.Empty, null);
		Assert.Equal(50 - Mathf.FloorToInt((25 - 5) * roll), player.summaryStat.hp);

		int hp = player.summaryStat.hp;
		// A 3-damage hit still costs 1 HP, and any hit clears clearWithHP on the quest.
		player.TakeDamage(3, null, "Normal", string.Empty, 0, 0f, string.Empty, null);
		Assert.Equal(hp - 1, player.summaryStat.hp);
		Assert.False(QuestManage.Instance.clearWithHP);

		// A stunResist of 100 blocks a stun with a 100% chance. Freeze, with no resistance, lands
		// and blocks movement; its ice effect stops within 0.6 s and the buff ends by 1.2 s.
		player.equipStat.elementEnchance.stunResist = 100;
		player.UpdateAttribute();
		player.TakeDamage(0, null, "Normal", "Stun", 100, 1f, string.Empty, null);
		Assert.False(PlayerBuff.Instance.FindBuff("Stun"));
		player.TakeDamage(0, null, "Normal", "Freeze", 100, 1f, string.Empty, null);
		Assert.True(PlayerBuff.Instance.FindBuff("Freeze"));
		Assert.True(player.BehaviorState.AbnormalCantMove);
		player.SetHorizontalMove(1f);
		EngineHost.Step();
		Assert.Equal(0f, player._controller.Speed.x);
		ParticleSystem ice = PlayerBuff.Instance.buffEffect[1].buffEffect.GetComponent<ParticleSystem>();
		Assert.True(ice.isPlaying);
		EngineHost.Run(0.6f);
		Assert.False(ice.isPlaying);
		EngineHost.Run(0.6f);
		Assert.False(PlayerBuff.Instance.FindBuff("Freeze"));
		Assert.False(player.BehaviorState.AbnormalCantMove);

		// With immuneQuest set, a 40-damage hit changes nothing.
		player.immuneQuest = true;
		hp = player.summaryStat.hp;
		player.TakeDamage(40, null, "Normal", string.Empty, 0, 0f, string.Empty, null);
		Assert.Equal(hp, player.summaryStat.hp);
	}

	[Fact]
	public void BurnTicksEverySecondUntilItStops()
	{
		CharacterBehavior player = World.Player();
		World.BattleServices();
		player.mainStat.hp = 100;
		EngineHost.Step();
		player.StartBurn();
		// Over 3.05 s the burn ticks three times for 2 each, leaving 94; after StopBurn, two more
		// seconds cost nothing.
		EngineHost.Run(3.05f);
		Assert.Equal(100 - 3 * 2, player.summaryStat.hp);
		player.StopBurn();
		EngineHost.Run(2f);
		Assert.Equal(94, player.summaryStat.hp);
	}

	[Fact]
	public void DeathFailsTheQuestUnlessAutoResurrectionHolds()
	{
		CharacterBehavior player = World.Town();
		QuestManage quest = World.Quest();
		DataMaterial.Instance.material[1].ItemAmount = 100;

		// With the auto-resurrection buff, a lethal hit restores HP to full instead of killing.
		// Kill is expected to go around the buff: HP drops to 0, and material[1] loses half of the
		// first reward's amount.
		PlayerBuff.Instance.autoResurrection = true;
		PlayerBuff.Instance.AddBuff("Auto Resurrection", 30f, 0);
		player.TakeDamage(500, null, "Normal", string.Empty, 0, 0f, string.Empty, null);
		Assert.False(player.BehaviorState.IsDead);
		Assert.Equal(player.hpMax, player.summaryStat.hp);

		player.Kill();
		Assert.True(player.BehaviorState.IsDead);
		Assert.Equal(0, player.summaryStat.hp);
		Assert.Equal(100 - quest.questData.reward[0].amount / 2, DataMaterial.Instance.material[1].ItemAmount);
		player.Healing(10);
		// Healing a dead player leaves HP at 0.
		Assert.Equal(0, player.summaryStat.hp);
	}

	[Fact]
	public void ExperienceLevelsUpAndGivesPoints()
	{
		CharacterBehavior player = World.Player();
		EngineHost.Step();
		// 50 exp at level 1 reads as half the gauge. The next 300 reach level 3, two level-ups
		// that give 10 points, and leave the gauge at 50 of 300.
		player.UpdateExp(50);
		Assert.Equal(1, player.level);
		Assert.Equal(0.5f, player.ConvertExpGuage(), 3);
		player.UpdateExp(300);
		Assert.Equal(3, player.level);
		Assert.Equal(10, player.statusPoint);
		Assert.Equal(50f / 300f, player.ConvertExpGuage(), 3);
	}

	[Fact]
	public void ResetStatusReturnsThePointsSpent()
	{
		CharacterBehavior player = World.Player();
		player.mainStat.hp = 60; player.mainStat.mp = 28; player.mainStat.at = 7;
		player.statusPoint = 1;
		EngineHost.Step();
		player.ResetStatus();
		// The refund adds up as 1 point held plus 2 for HP (60 over 50 at 5 a point), 1 for MP and
		// 2 for AT (7 over 5), giving 6.
		Assert.Equal(1 + 2 + 1 + 2, player.statusPoint);
		Assert.Equal(50, player.hpMax);
		Assert.Equal(5, player.summaryStat.at);
	}
}
