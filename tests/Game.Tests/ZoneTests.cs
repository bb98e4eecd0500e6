/*
 * Checks the trigger zones and tester codes by building a town scene with the World helpers,
 * moving the player in and out of zone components, and reading the state left in
 * ControlMessageBox, DataMaterial, DataQuest and the player.
 */
using UnityEngine;
using Xunit;

public class ZoneTests
{
	/// <summary>
	/// xUnit builds a new instance for each fact, so every test starts from a reset world instead
	/// of the flags the last test left behind.
	/// </summary>
	public ZoneTests() { World.Reset(); }

	[Fact]
	public void ZonesSetTheirFlagsInsideAndAStoryLogRewardsOnce()
	{
		CharacterBehavior player = World.Town();
		ControlMessageBox box = ControlMessageBox.Instance;
		var zones = new Component[] { World.Make<DetectLastBattle>("Last"), World.Make<DetectRankBoard>("Board"), World.Make<CallTesterMode>("Tester"), World.Make<DetectGacha>("Gacha") };
		foreach (Component zone in zones) World.Enter(zone, player);
		Assert.True(box.lastBattleDecision && box.rankBoard && box.testerMode && box.gacha);
		foreach (Component zone in zones) World.Exit(zone, player);
		Assert.False(box.lastBattleDecision || box.rankBoard || box.testerMode || box.gacha);

		NpcMessage viola = World.Build<NpcMessage>("Viola", n => n.messageSet.Add(World.Line("Viola", "A letter.")));
		DetectNewLog log = World.Build<DetectNewLog>("Log", l => { l.logType = 1; l._npcMessage = viola; });
		// Sets the story flag that the log consumes; the assertions below check that it is cleared
		// after the reward.
		VariableStatic.violaPart1 = true;
		World.Enter(log, player);
		// One engine step lets the log show its message.
		EngineHost.Step();
		Assert.Equal("A letter.", box.messageText.text);
		Assert.Equal(2, DataMaterial.Instance.material[30].ItemAmount);
		Assert.False(VariableStatic.violaPart1);
		box.DecisionButtonI();
		// After the box closes and a second passes, entering again must not pay out a second time,
		// so the amount stays at 2.
		EngineHost.Run(1f);
		World.Enter(log, player);
		Assert.Equal(2, DataMaterial.Instance.material[30].ItemAmount);
	}

	[Fact]
	public void TesterCodesDoWhatTheirCasesSay()
	{
		CharacterBehavior player = World.Town();
		TesterCode tester = World.Build<TesterCode>("Tester");
		World.Make<UpdateFace>("Face").gameObject.AddComponent<UISprite>();
		DataMaterial data = DataMaterial.Instance;
		World.Enter(World.Make<CallTesterMode>("Tester Zone"), player);
		// Interacting inside the tester zone opens the code entry.
		ControlMessageBox.Instance.InteractOBJ();
		tester.labelCode.text = "dust";
		// ConfirmCode reads the typed label, while RunCode below takes the code directly.
		tester.ConfirmCode();
		Assert.Equal(100, data.material[34].ItemAmount);
		tester.RunCode("sex");
		Assert.Equal(PlayerSex.Female, player.GetComponent<PlayerAvatar>().gender);
		tester.RunCode("powerup");
		Assert.Equal(100, player.statusPoint);
		tester.RunCode("fullitem");
		Assert.Equal(100, data.material[2].ItemAmount);
		// fullitem fills index 2 but leaves the last material at 0.
		Assert.Equal(0, data.material[data.material.Count - 1].ItemAmount);
		tester.RunCode("gold");
		Assert.Equal(100000, data.material[0].ItemAmount);
		tester.RunCode("r5unlock");
		Assert.Equal(3, DataQuest.Instance.dataQuest[9].starGet);
		Assert.Equal(0, DataQuest.Instance.dataQuest[10].starGet);
		// r5unlock stars quests up to index 9 and not 10, and sets material 1 to the top rank5
		// score plus 10.
		Assert.Equal(RankingBoard.Instance.rank5[0].score + 10, data.material[1].ItemAmount);
		tester.RunCode("r1unlock");
		Assert.Equal(3, DataQuest.Instance.dataQuest[49].starGet);
		Assert.Equal(0, DataQuest.Instance.dataQuest[50].starGet);
		// Empty and unknown codes change nothing, so statusPoint stays at 100.
		tester.RunCode("");
		tester.RunCode("nothing");
		Assert.Equal(100, player.statusPoint);
	}
}
