/*
 * Checks QuestManage while a quest runs. Covers the rule behind each sub-objective kind, the main
 * collect objective completing at its target, and a clear that pays stars, rewards, loot and
 * experience on the summary screen. World.Quest(n) loads quest index n, and the engine is run for
 * seconds so the timed steps can finish.
 */
using UnityEngine;
using Xunit;

public class QuestRunTests
{
	public QuestRunTests() { World.Reset(); }

	[Fact]
	public void EachObjectiveKindCountsByItsRule()
	{
		CharacterBehavior player = World.Town();
		QuestManage quest = World.Quest(1);
		DescriptionText.Instance.ResetDefault();
		quest.ShowQuestName(0.5f);
		EngineHost.Run(1f);
		Assert.Equal("Quest 2", DescriptionText.Instance.questText.GetComponent<UILabel>().text);
		// Before anything happens, every listed kind passes, including OpenAllChest and ClearTime.
		Assert.True(quest.CheckSubObjective(Objective.None, 0));
		Assert.True(quest.CheckSubObjective(Objective.PerfectClear, 0));
		Assert.True(quest.CheckSubObjective(Objective.NoStatusEffectClear, 0));
		Assert.True(quest.CheckSubObjective(Objective.PreventMagic, 0));
		Assert.True(quest.CheckSubObjective(Objective.OpenAllChest, 0));
		Assert.True(quest.CheckSubObjective(Objective.ClearTime, 0));
		// An unopened chest, a live enemy, a burn hit and preventSpell set to false each make
		// their matching objective fail.
		World.Make<Chest>("Chest").tag = "Chest";
		FightTests.Enemy(10, 1, 0);
		player.TakeDamage(10, null, "Normal", "Burn", 100, 1f, string.Empty, null);
		quest.preventSpell = false;
		EngineHost.Run(3f);
		Assert.False(quest.CheckSubObjective(Objective.PerfectClear, 0));
		Assert.False(quest.CheckSubObjective(Objective.NoStatusEffectClear, 0));
		Assert.False(quest.CheckSubObjective(Objective.PreventMagic, 0));
		Assert.False(quest.CheckSubObjective(Objective.OpenAllChest, 0));
		Assert.False(quest.CheckSubObjective(Objective.SlayAllMonster, 0));
		// A timer of 181 fails ClearTime.
		quest.timerQuest = 181;
		Assert.False(quest.CheckSubObjective(Objective.ClearTime, 0));
		// CollectItem passes only once amountCurrent reaches amount: 1 of 2 fails and 2 of 2
		// passes.
		quest.questData.subObjective[1].amount = 2;
		quest.questData.subObjective[1].amountCurrent = 1;
		Assert.False(quest.CheckSubObjective(Objective.CollectItem, 1));
		quest.questData.subObjective[1].amountCurrent = 2;
		Assert.True(quest.CheckSubObjective(Objective.CollectItem, 1));

		// The third Collecting clears the quest, so this quest's main target is 3.
		quest.Collecting();
		quest.Collecting();
		Assert.Equal(2, quest.questData.mainObjective.amountCurrent);
		Assert.False(quest.isClear);
		quest.Collecting();
		Assert.True(quest.isClear);
		Assert.True(quest.questData.mainObjective.isClear);
	}

	[Fact]
	public void ClearingAQuestSavesItsStarsAndPaysTheRewardsAndLoot()
	{
		CharacterBehavior player = World.Town();
		// Only kills of monster 0 count here: the kill of monster 5 is ignored, and the third kill
		// of 0 clears the quest and makes the player immune.
		QuestManage quest = World.Quest(0);
		DataMaterial data = DataMaterial.Instance;
		data.material[0].ItemAmount = 50;
		quest.AddExp(90);
		quest.AddMaterial("Ore", 2);
		quest.SlayMonster(0);
		quest.SlayMonster(5);
		quest.SlayMonster(0);
		Assert.False(quest.isClear);
		quest.SlayMonster(0);
		Assert.True(quest.isClear);
		Assert.True(player.immuneQuest);

		EngineHost.Run(12f);
		Assert.True(SummaryScreen.Instance.isOpenSummary);
		Assert.Equal(3, DataQuest.Instance.dataQuest[0].starGet);
		Assert.Equal(10, data.material[1].ItemAmount);
		Assert.Equal(150, data.material[0].ItemAmount);
		Assert.Equal(2, data.ConvertNameToAmout("Fire Stone I"));
		Assert.Equal(2, data.ConvertNameToAmout("Ore"));
		EngineHost.Run(6f);
		Assert.Equal(90, player.totalExp);
		Assert.Equal("score_star", SummaryScreen.Instance.starMission[2].spriteName);
	}

	[Fact]
	public void ASubObjectiveClearedAloneShowsItsOwnReward()
	{
		World.Town();
		QuestManage quest = World.Quest(0);
		for (int i = 0; i < 3; i++) quest.SlayMonster(0);
		// With the timer at 181, sub-objective 0 fails while 1 clears, and the summary's second
		// reward row shows 1's reward on its own.
		quest.timerQuest = 181;
		EngineHost.Run(15f);
		Assert.False(quest.questData.subObjective[0].isClear);
		Assert.True(quest.questData.subObjective[1].isClear);
		Assert.Equal("[E1BE6AFF]2  Fire Stone I[-]", SummaryScreen.Instance.rewardOBJ[1].GetComponent<UILabel>().text);
	}
}
