/*
 * Plays the opening story scene by scene, and again through its skip button, and checks that both
 * end the same way: loading toward the school, with the first tutorial part and two CG flags set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StoryTests
{
	public StoryTests() { World.Reset(); }

	static ControlIntro Intro()
	{
		World.Sound();
		World.MessageBox(null, true);
		return World.Build<ControlIntro>("Intro", c =>
		{
			// Each NpcMessage field gets a one-line log "Scene n", numbered in the order GetFields
			// returns the fields, which the test then expects to play as 1 to 5.
			int n = 1;
			foreach (var f in typeof(ControlIntro).GetFields())
				if (f.FieldType == typeof(NpcMessage))
				{
					NpcMessage log = World.Child(c, f.Name).AddComponent<NpcMessage>();
					log.messageSet.Add(World.Line("Narrator", "Scene " + n++));
					f.SetValue(c, log);
				}
		});
	}

	static void Ended()
	{
		Assert.Contains("LoadingScene", SceneManager.Requests);
		Assert.Equal("School", VariableStatic.nextWarp);
		Assert.Equal("6005", VariableStatic.nextBGM);
		Assert.Equal(1, VariableStatic.tutorialPart);
		Assert.Equal(1, PlayerPrefs.GetInt("CG1"));
		Assert.Equal(1, PlayerPrefs.GetInt("CG2"));
	}

	[Fact]
	public void TheIntroRunsThroughItsScenesToTheSchool()
	{
		Intro();
		ControlMessageBox box = ControlMessageBox.Instance;
		for (int scene = 1; scene <= 5; scene++)
		{
			Assert.True(EngineHost.StepUntil(() => box.messageText.text == "Scene " + scene, 600), "scene " + scene);
			box.DecisionButtonI();
		}
		EngineHost.Run(8f);
		Ended();
	}

	[Fact]
	public void SkippingTheIntroEndsItTheSameWay()
	{
		ControlIntro intro = Intro();
		// The skip button is tied to the intro it cuts short.
		SkipDecision skip = World.Build<SkipDecision>("Skip", s => s._controlIntro = intro);
		EngineHost.Run(7f);
		skip.OpenWindow();
		skip.ConfirmRemove();
		Assert.False(skip.skipButton.activeSelf);
		EngineHost.Run(4f);
		Ended();
	}
}
