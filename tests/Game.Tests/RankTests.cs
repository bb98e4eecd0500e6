/*
 * Checks the ranking board. Covers the league size, the player's starting place and score sum, and
 * the window opening from its trigger. Also covers the re-sort after the player's rank points
 * change, and a promotion to Rank 4 driven by VariableStatic.upgradeRank.
 */
using UnityEngine;
using Xunit;

public class RankTests
{
	public RankTests() { World.Reset(); }

	[Fact]
	public void TheLeagueSortsByScoreAndAPromotionMovesThePlayerUp()
	{
		CharacterBehavior player = World.Town();
		RankingBoard board = RankingBoard.Instance;
		Assert.Equal(10, board.rank5.Count);
		Assert.Equal(9, board.currentRank);
		Assert.Equal(50, board.SummaryRank());
		Assert.Equal("Student 0", board.profileSort[0].name);
		// The player's row wraps the name in color markup, which is stripped before comparing.
		Assert.Equal("Hero", board.profile[9].nameText.text.Replace("[D7CEC1FF]", "").Replace("[-]", ""));

		World.Enter(World.Make<DetectRankBoard>("Board"), player);
		ControlMessageBox.Instance.InteractOBJ();
		Assert.False(ControlGUI.Instance.controller.activeSelf);
		board.CloseWindow();

		// With 450 rank points, the summary is expected to move the player from index 9 to index 5
		// after 8 s, and the score sum drops to 46.
		DataMaterial.Instance.material[1].ItemAmount = 450;
		board.OpenWindowSummary();
		EngineHost.Run(8f);
		Assert.Equal(5, board.currentRank);
		Assert.Equal(46, board.SummaryRank());
		Assert.Equal("Hero", board.profileSort[5].name);
		Assert.Equal(450, board.profileSort[5].score);

		// With upgradeRank set, building UpgradeRanking promotes the player after 6.5 s. It
		// advances checkRankPart to 1, clears the flag, fills the Rank 4 league and shows the
		// logRank4 line.
		VariableStatic.upgradeRank = true;
		UpgradeRanking up = World.Build<UpgradeRanking>("Upgrade Ranking", u =>
		{
			u.managePartnerNpc = World.Build<ManagePartnerNPC>("Partners");
			u.logRank4.AddComponent<NpcMessage>().messageSet.Add(World.Line("Grey", "Rank 4!"));
		});
		EngineHost.Run(6.5f);
		Assert.Equal(PlayerRank.Rank4, player.GetComponent<PlayerAvatar>().playerRank);
		Assert.Equal(1, VariableStatic.checkRankPart);
		Assert.False(VariableStatic.upgradeRank);
		Assert.Equal(10, board.rank4.Count);
		Assert.Equal("Rank 4!", ControlMessageBox.Instance.messageText.text);
	}
}
