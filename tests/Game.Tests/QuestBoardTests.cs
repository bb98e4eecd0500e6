/*
 * Drives the quest board from opening to starting a quest. Tiers unlock by player rank, stages
 * within a tier unlock by stars, and a chosen stage shows its detail. Starting it requests the
 * world map scene and sets up QuestManage. Board() builds five rank panels, ten stage entries and
 * three objective rows, with every canSelect entry starting false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class QuestBoardTests
{
	public QuestBoardTests() { World.Reset(); }

	static QuestSelection Board()
	{
		return World.Build<QuestSelection>("QuestSelection", q =>
		{
			for (int i = 0; i < 5; i++) q.rankSelect.Add(World.Build<ManageSelectRank>("Rank" + i, null, q.transform));
			q._mSelectQuest = World.Build<ManageSelectQuest>("Stages", m =>
			{
				for (int i = 0; i < 10; i++) m.structQuest.Add(World.Wire(new ManageSelectQuest.StructSelectQuest(), m));
			}, q.transform);
			for (int i = 0; i < 10; i++) q.canSelect.Add(false);
			for (int i = 0; i < 3; i++) q.objectiveDescript.Add(World.Wire(new QuestSelection.ObjectiveDescript(), q));
		}, GameObject.Find("UI Root").transform);
	}

	[Fact]
	public void TiersOpenByRankStagesByStarsAndAStartedQuestGetsItsMap()
	{
		CharacterBehavior player = World.Town();
		QuestSelection board = Board();
		EngineHost.Step();
		board.OpenWindow();
		// At the starting rank only the first tier is unlocked, and choosing a locked tier leaves
		// questState at SelectRank.
		Assert.Equal("frame_item", board.rankSelect[0].windowSprite.spriteName);
		Assert.Equal("frame_item_lock", board.rankSelect[1].windowSprite.spriteName);
		board.SelectRank4();
		Assert.Equal(QuestSelection.QuestState.SelectRank, board.questState);

		// Two stars on quest 0 unlock stage index 1 but not 2, and the count reads "2 / 30";
		// choosing locked stage 3 keeps SelectQuest.
		DataQuest.Instance.dataQuest[0].starGet = 2;
		board.SelectRank5();
		Assert.Equal("2 / 30", board._mSelectQuest.starCountText.text);
		Assert.True(board.canSelect[1]);
		Assert.False(board.canSelect[2]);
		board.SelectQuestIndex03();
		Assert.Equal(QuestSelection.QuestState.SelectQuest, board.questState);
		board.SelectQuestIndex02();
		Assert.Equal("Quest 2", board.headerText.text);
		Assert.Equal("10 Rank Point", board.objectiveDescript[0].itemName.text);
		// Closing the window from the detail step goes back to SelectQuest and still blocks
		// movement.
		board.CloseWindow();
		Assert.Equal(QuestSelection.QuestState.SelectQuest, board.questState);
		Assert.False(GameManager.Instance.CanMove);
		board.SelectQuestIndex02();

		// Resources.Supply provides the object the start loads. After 3 s the map scene is
		// requested, selectIndexQuest is 1 for the second stage, and QuestManage holds that
		// stage's data.
		QuestManage map = Resources.Supply("Quest/2").AddComponent<QuestManage>();
		board.StartQuest();
		EngineHost.Run(3f);
		Assert.Contains("WorldMap", SceneManager.Requests);
		Assert.Equal(1, DataQuest.Instance.selectIndexQuest);
		Assert.Equal(ButtonController.ControllerMode.BattleMode, ButtonController.Instance.controlMode);
		Assert.Equal("Quest 2", QuestManage.Instance.gameObject.name);
		Assert.Same(DataQuest.Instance.dataQuest[1], QuestManage.Instance.questData);
	}

	[Fact]
	public void TheLastBattleIsConfirmedFirst()
	{
		CharacterBehavior player = World.Town();
		QuestSelection board = Board();
		player.GetComponent<PlayerAvatar>().playerRank = PlayerRank.Rank1;
		LastBattleDecision last = World.Build<LastBattleDecision>("Last Battle");
		// With stars on quests 40 to 48 and the lastBattleDecision flag set, InteractOBJ is
		// expected to route to the last-battle prompt and clear the flag. ConfirmFight then opens
		// the board at "Quest 50" in ConfirmQuest.
		for (int i = 40; i < 49; i++) DataQuest.Instance.dataQuest[i].starGet = 1;
		EngineHost.Step();
		ControlMessageBox.Instance.lastBattleDecision = true;
		player.FlipCharacter();
		ControlMessageBox.Instance.InteractOBJ();
		Assert.False(GameManager.Instance.CanMove);
		Assert.False(ControlMessageBox.Instance.lastBattleDecision);
		last.ConfirmFight();
		Assert.Equal(QuestSelection.QuestState.ConfirmQuest, board.questState);
		Assert.Equal("Quest 50", board.headerText.text);
	}
}
