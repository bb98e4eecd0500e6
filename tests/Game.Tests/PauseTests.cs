/*
 * Checks how an application pause is handled. In battle it opens the pause panel, stops time,
 * shows the running quest and lets it be abandoned after two confirms. In town it hides the
 * controller and opens the character menu, unless disablePause is set.
 */
using UnityEngine;
using Xunit;

public class PauseTests
{
	public PauseTests() { World.Reset(); }

	[Fact]
	public void InBattleThePausePanelShowsTheQuestAndAbandonFailsIt()
	{
		CharacterBehavior player = World.Town();
		QuestManage quest = World.Quest();
		World.Make<DetectPauseApp>("App");
		DataMaterial.Instance.material[1].ItemAmount = 100;
		// After 65 seconds the quest timer is expected to read "01:05" in the info panel.
		EngineHost.Run(65f);
		PauseMenu pause = PauseMenu.Instance;

		EngineHost.ApplicationPause(true);
		Assert.True(pause.pauseMenu.activeSelf);
		EngineHost.Run(0.4f);
		Assert.True(GameManager.Instance.Paused);
		Assert.Equal(0f, Time.timeScale);
		pause._qInfo.ShowQuestInfo();
		Assert.Equal("Quest 1", pause._qInfo.headerText.text);
		Assert.Equal("01:05", pause._qInfo.timeText.text);
		Assert.Equal("(0/3)", pause._qInfo.objectiveDescript[0].description2.text);

		// The first ConfirmAbandon only changes the prompt text. The second unpauses and kills the
		// player, leaves the 100 in material[1] untouched and does not set isAbandon.
		pause.OpenAbandonQuest();
		string first = pause.abandonDescript.text;
		pause.ConfirmAbandon();
		Assert.NotEqual(first, pause.abandonDescript.text);
		Assert.False(player.BehaviorState.IsDead);
		pause.ConfirmAbandon();
		EngineHost.Run(0.4f);
		Assert.False(GameManager.Instance.Paused);
		Assert.True(player.BehaviorState.IsDead);
		Assert.Equal(100, DataMaterial.Instance.material[1].ItemAmount);
		Assert.False(quest.isAbandon);
	}

	[Fact]
	public void InTownPauseOpensTheCharacterMenu()
	{
		CharacterBehavior player = World.Town();
		Menu menu = World.MenuScreen();
		World.Make<DetectPauseApp>("App");
		// With disablePause set, the pause event leaves the controller visible.
		PauseMenu.Instance.disablePause = true;
		EngineHost.ApplicationPause(true);
		Assert.True(ControlGUI.Instance.controller.activeSelf);
		PauseMenu.Instance.disablePause = false;
		EngineHost.ApplicationPause(true);
		Assert.False(ControlGUI.Instance.controller.activeSelf);
		Assert.Equal("Hero", menu.nameText.text);
	}
}
