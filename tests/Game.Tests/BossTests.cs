/*
 * Tests boss fights on the engine stubs. Each test resets World and builds a town, a quest and a
 * ManageBossQuest arena. It then assembles an inactive boss GameObject with the components its
 * action script uses, each passed through World.Wire. The theories run once per boss type. One
 * lets the opening hand the boss to the fight and checks the rewards of its death. Others send
 * DisableUpdateAll and EnableUpdateAll to halt a boss mid-chase or mid-move, then check how it
 * goes on. The last test plays Roven's talks, fight and ending, advancing each line with
 * DecisionButtonI.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
	public BossTests() { World.Reset(); }

	// The boss as its prefab holds it, its action script given by type, off until its opening ends.
	static EnemyStatus Boss(Type action, string move)
	{
		var go = new GameObject("Boss");
		go.tag = "Enemy";
		// The boss starts inactive, so none of its scripts runs until the opening or the test
		// enables it.
		go.SetActive(false);
		foreach (Type part in new[] { typeof(SpriteRenderer), typeof(Animator), typeof(CorgiController), typeof(BoxCollider2D), typeof(EnemyStatus), typeof(EnemyBuff), typeof(AIMovement), typeof(ActionList), typeof(ItemDrop), typeof(GiveDamageToPlayer), action })
			World.Wire(go.AddComponent(part));
		EnemyStatus stat = go.GetComponent<EnemyStatus>();
		stat.isBoss = true;
		stat.enemyName = "The Boss";
		stat.status.hp = 1000;
		stat.expGive = 50;
		// Reflection stores the action component in the EnemyStatus field of that type. First
		// throws when no such field exists.
		typeof(EnemyStatus).GetFields().First(f => f.FieldType == action).SetValue(stat, go.GetComponent(action));
		foreach (string name in World.Effects)
			go.GetComponent<EnemyBuff>().buffEffect.Add(new EnemyBuff.BuffEffect { buffname = name, buffEffect = World.Effect(go, name), sfxIn = "", sfxOut = "" });
		go.GetComponent<AIMovement>().enemyNatural = AIMovement.EnemyNatural.Boss;
		ActionList actions = go.GetComponent<ActionList>();
		// Full stamina of 100 and a single action costing 10 at a percentUse of 100, so stamina
		// spent counts actions taken.
		actions.maxStamina = actions.curStamina = 100;
		actions.stunTime = actions.restTime = 0.5f;
		actions.actionEvent.Add(new ActionList.ActionEvent { attackName = move, staminaUse = 10, percentUse = 100, limitUse = -99, condition = new ActionList.ConditionStruct() });
		return stat;
	}

	[Theory]
	[InlineData(typeof(KingJellyOpening), typeof(KingSlimeAction), "Chase")]
	[InlineData(typeof(GryphonOpening), typeof(GryphonAction), "Chase")]
	[InlineData(typeof(GoldenGryphonOpening), typeof(GoldenGryphonAction), "Chase")]
	[InlineData(typeof(HeavenKnightOpening), typeof(HKnightAction), "Chase")]
	[InlineData(typeof(DarkKnightOpening), typeof(DarkKnightAction), "Chase")]
	[InlineData(typeof(FreezalonOpening), typeof(FreezalonAction), "Chase")]
	[InlineData(typeof(LavalonOpening), typeof(LavalonAction), "Chase")]
	[InlineData(typeof(SkeletonKingOpenning), typeof(SkeletonKingAction), "Chase")]
	[InlineData(typeof(WendigoOpening), typeof(WendigoAction), "NormalAttack")]
	public void EachBossIsHandedTheFightActsAndGivesItsRewards(Type opening, Type action, string move)
	{
		CharacterBehavior player = World.Town();
		QuestManage quest = World.Quest(9);
		World.Build<ManageBossQuest>("Boss Quest", m => m.gameObject.AddComponent<ItemDrop>());
		EnemyStatus boss = Boss(action, move);
		var open = new GameObject("Opening");
		open.SetActive(false);
		Component intro = World.Wire(open.AddComponent(opening));
		// Reflection hands the opening its bossPref. Lavalon's opening also needs a Rigidbody2D
		// and an Animator.
		opening.GetField("bossPref").SetValue(intro, boss.gameObject);
		if (opening == typeof(LavalonOpening)) { ((LavalonOpening)intro).rBody = open.AddComponent<Rigidbody2D>(); open.AddComponent<Animator>(); }
		open.SetActive(true);

		// Some openings wait on animation events, sent here by message after their timing, or, for
		// Lavalon, on touching ground tagged LavalonG.
		if (opening == typeof(DarkKnightOpening)) { EngineHost.Run(4.6f); open.SendMessage("StartEffect"); open.SendMessage("StartFade"); }
		if (opening == typeof(FreezalonOpening)) { EngineHost.Run(4.1f); open.SendMessage("StartEffect"); }
		if (opening == typeof(LavalonOpening))
		{
			EngineHost.Run(3.1f);
			BoxCollider2D ground = World.Make<BoxCollider2D>("Ground");
			ground.tag = "LavalonG";
			World.Enter(intro, ground);
		}
		// Up to 3000 frames for the HP bar to show the boss's name, which marks the handover.
		Assert.True(EngineHost.StepUntil(() => BossHPBar.Instance.proText.text == "The Boss", 3000));
		Assert.True(boss.gameObject.activeSelf);
		Assert.True(BossHPBar.Instance.hpBar.gameObject.activeSelf);

		ActionList actions = boss.GetComponent<ActionList>();
		// The move starts within 500 frames, the arena is no longer preparing, and stamina has
		// been spent.
		Assert.True(EngineHost.StepUntil(() => actions.actionState == move, 500));
		Assert.False(ManageBossQuest.Instance.prepareFight);
		Assert.True(actions.curStamina < actions.maxStamina);
		EngineHost.Run(2f);

		// A 5000 hit kills the boss and slows time to 0.3. After 6 s time is back at 1, 50 exp are
		// given and the quest is clear.
		boss.TakeDamage(5000, player.gameObject, "Power", string.Empty, 0, 0f, string.Empty, null);
		Assert.Equal(0, boss.status.hp);
		Assert.Equal(0.3f, Time.timeScale);
		EngineHost.Run(6f);
		Assert.Equal(50, quest.expGet);
		Assert.True(quest.isClear);
		Assert.True(quest.questData.mainObjective.isClear);
		Assert.Equal(1f, Time.timeScale);
	}

	// The boss in its arena with a one-second chase, handed the fight without its opening.
	static EnemyStatus Fight(Type action, string move)
	{
		World.Town();
		World.Quest(9);
		ManageBossQuest arena = World.Build<ManageBossQuest>("Boss Quest", m => m.gameObject.AddComponent<ItemDrop>());
		EnemyStatus boss = Boss(action, move);
		// A chaseTime of 1 s set by reflection keeps each chase short. StartFight hands the boss
		// over without an opening.
		action.GetField("chaseTime").SetValue(boss.GetComponent(action), 1f);
		boss.gameObject.SetActive(true);
		EngineHost.Step();
		arena.StartFight(boss.gameObject);
		return boss;
	}

	// An ultimate's area halts the boss for a moment, and lets it go before its move would end.
	static void Halt(EnemyStatus boss)
	{
		boss.SendMessage("DisableUpdateAll");
		EngineHost.Run(0.2f);
		boss.SendMessage("EnableUpdateAll");
	}

	[Theory]
	[InlineData(typeof(KingSlimeAction), "Chase")]
	[InlineData(typeof(GryphonAction), "Chase")]
	[InlineData(typeof(GoldenGryphonAction), "Chase")]
	[InlineData(typeof(HKnightAction), "Chase")]
	[InlineData(typeof(DarkKnightAction), "Chase")]
	[InlineData(typeof(FreezalonAction), "Chase")]
	[InlineData(typeof(LavalonAction), "Chase")]
	[InlineData(typeof(SkeletonKingAction), "Chase")]
	[InlineData(typeof(WendigoAction), "NormalAttack")]
	[InlineData(typeof(RovenAction), "Chase")]
	public void ABossHaltedMidChaseGoesOnWithOneChainOfActions(Type action, string move)
	{
		EnemyStatus boss = Fight(action, move);
		ActionList actions = boss.GetComponent<ActionList>();
		// During the 2.2 s after the halt, two more 10-stamina actions run with 1 s chases, so
		// exactly 20 is spent. A second chain of actions would spend more.
		Assert.True(EngineHost.StepUntil(() => actions.actionState == move, 500));
		EngineHost.Run(0.3f);
		Halt(boss);
		int stamina = actions.curStamina;
		EngineHost.Run(2.2f);
		Assert.Equal(stamina - 20, actions.curStamina);
	}

	[Theory]
	[InlineData(typeof(FreezalonAction), "Jump")]
	[InlineData(typeof(LavalonAction), "Jump")]
	[InlineData(typeof(GryphonAction), "Hurricane")]
	[InlineData(typeof(GoldenGryphonAction), "AirTrap")]
	public void ABossHaltedMidMoveTakesUpItsFightCleanly(Type action, string move)
	{
		EnemyStatus boss = Fight(action, move);
		// Golden Gryphon dashes between three points on each side, all placed at x 10 here.
		if (action == typeof(GoldenGryphonAction))
			foreach (var side in new[] { ((GoldenGryphonAction)boss.GetComponent(action)).leftDashPos, ((GoldenGryphonAction)boss.GetComponent(action)).rightDashPos })
				for (int i = 0; i < 3; i++) { side.Add(World.Make<Transform>("Dash Point")); side[i].position = new Vector3(10, 0, 0); }
		GiveDamageToPlayer touch = boss.GetComponent<GiveDamageToPlayer>();
		Animator animator = boss.GetComponent<Animator>();
		AIMovement ai = boss.GetComponent<AIMovement>();
		// Halted in the air, with contact damage off, in the wing attack's animation, or dashing
		// with traps falling.
		Assert.True(EngineHost.StepUntil(() => !touch.enabled || animator.GetBool("WingAttack") || animator.GetBool("Dash"), 500));
		// The bullet reference must not change over the 0.7 s halt, so no new attack fires while
		// halted.
		GameObject lastAttack = ai.bullet;
		boss.SendMessage("DisableUpdateAll");
		EngineHost.Run(0.7f);
		Assert.Same(lastAttack, ai.bullet);
		// Resuming restores contact damage and clears WingAttack at once.
		boss.SendMessage("EnableUpdateAll");
		Assert.True(touch.enabled);
		Assert.False(animator.GetBool("WingAttack"));
	}

	[Fact]
	public void RovenTalksFightsAndFallsIntoTheEndingStory()
	{
		CharacterBehavior player = World.Town();
		QuestManage quest = World.Quest(50);
		quest.lastQuest = true;
		// The ending needs a TweenAlpha at UI Root/CG Roven.
		World.At<TweenAlpha>("UI Root/CG Roven");
		World.Build<ManageBossQuest>("Boss Quest", m => { m.isRoven = true; m.gameObject.AddComponent<ItemDrop>(); });
		EnemyStatus roven = Boss(typeof(RovenAction), "Chase");
		roven.isKing = true;
		// npcID 3001 must be cleared to 0 by the first frame.
		DataNPC.Instance.npcID = 3001;
		RovenOpening opening = World.Build<RovenOpening>("Roven Opening", o =>
		{
			o.bossPref = roven.gameObject;
			o._animator = o.gameObject.AddComponent<Animator>();
			// markEnd sits one unit right of the opening's Roven. Each of log01 to log03 becomes a
			// child holding one line, "Roven 1" to "Roven 3", set into its field by reflection.
			o.markEnd.position = o.roven.transform.position + Vector3.right;
			o.fireworkTrans.Add(o.transform);
			int n = 1;
			foreach (var f in new[] { "log01", "log02", "log03" })
			{
				NpcMessage log = World.Child(o, f).AddComponent<NpcMessage>();
				log.messageSet.Add(World.Line("Roven", "Roven " + n++));
				typeof(RovenOpening).GetField(f).SetValue(o, log);
			}
		});
		ControlMessageBox box = ControlMessageBox.Instance;
		EngineHost.Step();
		Assert.Equal(0, DataNPC.Instance.npcID);
		Assert.True(EngineHost.StepUntil(() => box.messageText.text == "Roven 1", 1000));
		box.DecisionButtonI();
		Assert.True(EngineHost.StepUntil(() => box.messageText.text == "Roven 2", 1000));
		// Reaching the second talk stores CG5 as 1 in PlayerPrefs.
		Assert.Equal(1, PlayerPrefs.GetInt("CG5"));
		box.DecisionButtonI();
		Assert.True(EngineHost.StepUntil(() => BossHPBar.Instance.proText.text == "The Boss", 1000));
		Assert.True(EngineHost.StepUntil(() => roven.GetComponent<ActionList>().actionState == "Chase", 500));

		// The killing hit sets Defeat and quest immunity, and the third talk plays with the music
		// below 0.5. Exp and the quest's clear wait until that talk ends.
		roven.TakeDamage(5000, player.gameObject, "Power", string.Empty, 0, 0f, string.Empty, null);
		Assert.True(roven.GetComponent<Animator>().GetBool("Defeat"));
		Assert.True(player.immuneQuest);
		Assert.True(EngineHost.StepUntil(() => box.messageText.text == "Roven 3", 1000));
		Assert.True(SoundManagerA.Instance.GetComponent<AudioSource>().volume < 0.5f);
		Assert.Equal(0, quest.expGet);
		Assert.False(quest.isClear);
		// Closing the last line clears the quest, and further hits leave hp at 0.
		box.DecisionButtonI();
		Assert.True(EngineHost.StepUntil(() => quest.isClear, 500));
		roven.TakeDamage(10, player.gameObject, "Power", string.Empty, 0, 0f, string.Empty, null);
		Assert.Equal(0, roven.status.hp);
	}
}
