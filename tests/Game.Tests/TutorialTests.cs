/*
 * Walks through the tutorials: the battle tutorial from its first log to the cleared quest, the
 * school tour's warp back, and skipping the school tour. Logs gives each NpcMessage field a
 * one-line log whose text is the field's name, so Read can wait for a step by naming its field.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	public TutorialTests() { World.Reset(); }

	static void Logs(Component owner)
	{
		foreach (var f in owner.GetType().GetFields())
			if (f.FieldType == typeof(NpcMessage))
			{
				NpcMessage log = World.Child(owner, f.Name).AddComponent<NpcMessage>();
				log.messageSet.Add(World.Line("Black", f.Name));
				f.SetValue(owner, log);
			}
	}

	// Waits for the line, then closes it.
	static void Read(string line)
	{
		ControlMessageBox box = ControlMessageBox.Instance;
		// StepUntil is capped at 1000 steps, and the failure message names the line that never
		// appeared.
		Assert.True(EngineHost.StepUntil(() => box.messageText.text == line, 1000), line);
		box.DecisionButtonI();
	}

	[Fact]
	public void TheBattleTutorialStepsThroughAndTeachesFireball()
	{
		VariableStatic.tutorialPart = 1;
		CharacterBehavior player = World.Town();
		QuestManage quest = World.Quest(2);
		ControlTutorial tutor = World.Build<ControlTutorial>("Tutorial", t =>
		{
			Logs(t);
			t.npcBlack.SetActive(false);
			t.jelly01.SetActive(false);
			t.jelly02.SetActive(false);
			t.markCam01.position = t.markCam02.position = Camera.main.transform.position + Vector3.right;
		});
		EngineHost.Step();
		// The controls are hidden while the first log plays and come back after it closes.
		Assert.False(ButtonController.Instance.gameObject.activeSelf);
		Read("log01");
		Assert.True(EngineHost.StepUntil(() => ButtonController.Instance.gameObject.activeSelf, 1000));
		Assert.False(tutor.npcBlack.activeSelf);

		DetectTutorial point = World.Build<DetectTutorial>("Point", d => d.tutorType = 1);
		World.Enter(point, player);
		// Entering a point zeroes its tutorType, which marks it as used.
		Assert.Equal(0, point.tutorType);
		Read("log02");
		Assert.True(EngineHost.StepUntil(() => GameManager.Instance.CanMove, 1000));
		World.Enter(World.Build<DetectTutorial>("Point 2", d => d.tutorType = 2), player);
		Read("log03");
		Assert.True(EngineHost.StepUntil(() => tutor.jelly01.activeSelf, 1000));

		// Kills are reported directly through CheckIsDead; the first one teaches Fireball into
		// active slot 1 and moves tutorialPart to 2.
		World.Build<DetectEnemyTutorial>("Jelly 1", d => d.tutorType = 1).CheckIsDead();
		Read("log04");
		Read("log05");
		Assert.True(DataMagic.Instance.activeMagic[0].isLearn);
		Assert.Equal(2001, DataMagic.Instance.FindSelectID(1, "Active"));
		Assert.True(EngineHost.StepUntil(() => tutor.jelly02.activeSelf, 1000));
		Assert.Equal(2, VariableStatic.tutorialPart);

		World.Build<DetectEnemyTutorial>("Jelly 2", d => d.tutorType = 2).CheckIsDead();
		Read("log06");
		// Killing the second jelly leads, after log06, to the quest being cleared.
		Assert.True(EngineHost.StepUntil(() => quest.isClear, 1000));
	}

	[Fact]
	public void TheSchoolTutorialWarpsTheGuideBackToItsSpot()
	{
		VariableStatic.tutorialPart = 1;
		World.Town();
		World.Bound(World.Level("School"), "SchoolBounds");
		TutorSchool tutor = World.Build<TutorSchool>("School Tutorial", t =>
		{
			Logs(t);
			t.schoolWarp = World.Build<Warp>("School Door", w => { w.enableName = "School"; w.boundName = "SchoolBounds"; });
			t.blackTutor.transform.position = new Vector3(7, 0, 0);
		});
		EngineHost.Run(0.6f);
		// The guide stands at the shop, where the tour took it, when the warp back starts.
		tutor.blackTutor.transform.position = new Vector3(20, 0, 0);
		ControlMessageBox.Instance.StartCoroutine(tutor.WarpToSchool());
		EngineHost.Run(1.5f);
		// 7 is where the build put the guide, and WarpToSchool must bring it back there from 20
		// within 1.5.
		Assert.Equal(new Vector3(7, 0, 0), tutor.blackTutor.transform.position);
	}

	[Fact]
	public void SkippingTheSchoolTutorialGivesWhatTheSkipGives()
	{
		VariableStatic.tutorialPart = 1;
		// This pref enables the skip option.
		PlayerPrefs.SetInt("CanSkipTutor", 1);
		CharacterBehavior player = World.Town();
		World.Build<SkipTutorial>("Skip", null, GameObject.Find("UI Root").transform);
		World.Build<TutorSchool>("School Tutorial", Logs);
		EngineHost.Run(0.6f);
		// At 0.6 the tutorial has taken movement away; ConfirmSkip gives it back and sets
		// tutorialPart to 0.
		Assert.False(GameManager.Instance.CanMove);
		SkipTutorial.Instance.ConfirmSkip();
		Assert.Equal(0, VariableStatic.tutorialPart);
		Assert.True(GameManager.Instance.CanMove);
		// The skip's rewards are two of material 1, a potion in item slot 0, Fireball (2001) in
		// active slot 1, and Earth Stamp in active slot 2, found through ConvertIDToIndex.
		Assert.Equal(2, DataMaterial.Instance.material[1].ItemAmount);
		Assert.Equal("SM HP Potion", DataItem.Instance.slotCode[0]);
		Assert.Equal(2001, DataMagic.Instance.FindSelectID(1, "Active"));
		Assert.Equal("Earth Stamp", DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(2, "Active"), "Active")].magicName);
	}
}
