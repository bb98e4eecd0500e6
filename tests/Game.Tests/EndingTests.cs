/*
 * Plays the ending scene through the message box and checks which lines appear and where the game
 * goes next. With the partner's friendship at 5, the three story lines are followed by that
 * partner's three lines, one CG flag is set, the next warp is the title scene and DataNPC is
 * removed. Without it, only the story lines play before the loading scene is requested.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EndingTests
{
	/// <summary>
	/// xUnit makes a new instance of the class for each test, so the reset runs once before every
	/// test.
	/// </summary>
	public EndingTests() { World.Reset(); }

	// Reads each line as it comes and closes it, until the game asks for the loading scene.
	static System.Collections.Generic.List<string> PlayThrough()
	{
		var lines = new System.Collections.Generic.List<string>();
		ControlMessageBox box = ControlMessageBox.Instance;
		// The cap of 20 lines ends the loop if the loading scene is never requested.
		while (!SceneManager.Requests.Contains("LoadingScene") && lines.Count < 20)
		{
			// Waits, with a limit of 3000, for either a new line or the scene request. If the text
			// is still empty afterwards, no line came and the loop stops.
			EngineHost.StepUntil(() => box.messageText.text != "" || SceneManager.Requests.Contains("LoadingScene"), 3000);
			if (box.messageText.text == "") break;
			lines.Add(box.messageText.text);
			// The first decision button closes the line, and one second of run time lets the next
			// line appear.
			box.DecisionButtonI();
			EngineHost.Run(1f);
		}
		return lines;
	}

	static void Ending()
	{
		World.Sound();
		Object.Instantiate(Resources.Load("Data/DataNPC")).name = "DataNPC";
		World.MessageBox(null, true);
		World.Build<ControlIntroEnd>("Ending", c =>
		{
			// Every NpcMessage field of the controller gets its own child holding one line whose
			// text is the field's name. That is why the expected lines read as field names, log01
			// to edwardLog03.
			foreach (var f in typeof(ControlIntroEnd).GetFields())
				if (f.FieldType == typeof(NpcMessage))
				{
					NpcMessage log = World.Child(c, f.Name).AddComponent<NpcMessage>();
					log.messageSet.Add(World.Line("Story", f.Name));
					f.SetValue(c, log);
				}
		});
	}

	[Fact]
	public void ThePartnerAtFullFriendshipGetsTheEndingThenTheTitle()
	{
		Ending();
		EngineHost.Step();
		// Index 2 in npcData is the partner whose friendship the first test raises to 5.
		DataNPC.Instance.npcData[2].friendShip = 5;
		var lines = PlayThrough();
		Assert.Equal(new[] { "log01", "log02", "log03", "edwardLog01", "edwardLog02", "edwardLog03" }, lines);
		Assert.Equal(1, PlayerPrefs.GetInt("CG6"));
		Assert.Equal(0, PlayerPrefs.GetInt("CG4"));
		Assert.Equal("TitleScene", VariableStatic.nextWarp);
		Assert.True(VariableStatic.isSpawnPref);
		Assert.True(GameObject.Find("DataNPC") == null);
	}

	[Fact]
	public void WithoutAFullFriendshipTheEndingGoesStraightToTheTitle()
	{
		Ending();
		// Friendship is left unset here, so only the three story lines are expected.
		var lines = PlayThrough();
		Assert.Equal(new[] { "log01", "log02", "log03" }, lines);
		Assert.Contains("LoadingScene", SceneManager.Requests);
	}
}
