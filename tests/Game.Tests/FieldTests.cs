/*
 * Drives town scenes through the cross-platform input axes and buttons, and through direct calls,
 * to check how the player, spells, items, pick-ups, ladders, pads, gathering, chests, partner
 * summons, falls and hazards respond. Each test builds its own objects with World helpers and
 * moves time on with EngineHost.Step or Run. Contact is simulated with World.Enter and World.Exit
 * instead of real physics. A button set down stays held until its SetButtonUp, so every press is
 * released before the next check.
 */
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;
using Xunit;

public class FieldTests
{
	public FieldTests() { World.Reset(); }

	[Fact]
	public void InputReachesThePlayerTheSpellsTheItemsAndTheMessageBox()
	{
		CharacterBehavior player = World.Town();
		World.Quest();
		World.Make<InputManager>("Input");
		// Putting Dash in slot 1 is what lets the later Cast1 press trigger dashing.
		DataMagic.Instance.activeMagic.Find(m => m.magicName == "Dash").selectMagic = DataMagic.SelectMagic.Slot1;
		player.gameObject.AddComponent<CharacterMelee>();
		DataItem.Instance.itemData.Add(new DataItem.ItemData { itemName = "Potion", refilType = DataItem.RefilType.HP, amountRefil = 20, effectItem = (GameObject)Resources.Load("Effect/Potion") });
		EngineHost.Step();

		CrossPlatformInputManager.SetAxis("Horizontal", 1f);
		EngineHost.Step(2);
		// Full right axis alone gives walk speed. Holding Run switches to run speed, and a left
		// axis turns the player around with negative walk speed.
		Assert.Equal(player.WalkSpeed, player._controller.Speed.x);
		CrossPlatformInputManager.SetButtonDown("Run");
		EngineHost.Step(2);
		Assert.Equal(player.RunSpeed, player._controller.Speed.x);
		CrossPlatformInputManager.SetButtonUp("Run");
		CrossPlatformInputManager.SetAxis("Horizontal", -1f);
		EngineHost.Step(2);
		Assert.False(player._isFacingRight);
		Assert.Equal(-player.WalkSpeed, player._controller.Speed.x);
		CrossPlatformInputManager.SetAxis("Horizontal", 0f);

		CrossPlatformInputManager.SetButtonDown("Jump");
		EngineHost.Step();
		Assert.True(player._controller.Speed.y > 0);
		CrossPlatformInputManager.SetButtonUp("Jump");
		// The damage range assumes the enemy starts at 100 HP, so one melee hit is expected to
		// take 4 to 6 points.
		EnemyStatus slime = FightTests.Enemy(100, 0, 0);
		CrossPlatformInputManager.SetButtonDown("Melee");
		EngineHost.Step();
		// The hit lands by entering the player's melee script into the enemy, not by physics.
		World.Enter(player.GetComponent<PlayerAvatar>().meleeScript, slime);
		Assert.InRange(slime.status.hp, 100 - 6, 100 - 4);
		CrossPlatformInputManager.SetButtonUp("Melee");

		CrossPlatformInputManager.SetButtonDown("Cast1");
		EngineHost.Step();
		CrossPlatformInputManager.SetButtonUp("Cast1");
		// Cast1 fires Dash from slot 1. MP is expected to end at 15, and dashing is expected to
		// stop within half a second.
		Assert.True(player.BehaviorState.Dashing);
		Assert.Equal(15, player.summaryStat.mp);
		EngineHost.Run(0.5f);
		Assert.False(player.BehaviorState.Dashing);

		// From 10 HP, the HP potion of 20 in slot 0 brings HP to 30 and empties the slot.
		player.summaryStat.hp = 10;
		DataItem.Instance.slotCode[0] = "Potion";
		CrossPlatformInputManager.SetButtonDown("Item1");
		EngineHost.Step();
		CrossPlatformInputManager.SetButtonUp("Item1");
		Assert.Equal(30, player.summaryStat.hp);
		Assert.Equal("", DataItem.Instance.slotCode[0]);
		// The Elixir's All refill of 5 raises HP from 30 to 35 and MP from 10 to 15, through slot
		// 2 and UseItemSlotIII.
		DataItem.Instance.itemData.Add(new DataItem.ItemData { itemName = "Elixir", refilType = DataItem.RefilType.All, amountRefil = 5, effectItem = (GameObject)Resources.Load("Effect/Potion") });
		player.summaryStat.mp = 10;
		DataItem.Instance.slotCode[2] = "Elixir";
		DataItem.Instance.UseItemSlotIII();
		Assert.Equal(35, player.summaryStat.hp);
		Assert.Equal(15, player.summaryStat.mp);

		GameObject drop = Resources.Supply("Potion Drop");
		// The drop prefab is given a sprite, body, circle collider and ItemPropertie before it is
		// copied.
		foreach (System.Type part in new[] { typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(ItemPropertie) }) drop.AddComponent(part);
		ItemPropertie potion = Object.Instantiate(drop).GetComponent<ItemPropertie>();
		potion.itemName = "Potion";
		potion.isUsable = true;
		potion.destroyTime = 10;
		// After 0.6 seconds, touching the drop puts Potion back in slot 0, and one more step is
		// expected to destroy it.
		EngineHost.Run(0.6f);
		World.Enter(potion, player);
		Assert.Equal("Potion", DataItem.Instance.slotCode[0]);
		EngineHost.Step();
		Assert.True(potion == null);

		// In town mode an item is refused. The caution text is shown instead, and the slot keeps
		// its Potion.
		ButtonController.Instance.controlMode = ButtonController.ControllerMode.TownMode;
		DataItem.Instance.slotCode[1] = "Potion";
		// Only one Caution setting exists, so cText[0] is the text that shows the town message.
		TextDamage.Instance.settingText.Add(new TextDamage.SettingText { textType = "Caution", colorText = Color.white, speedFade = 1 });
		DataItem.Instance.UseItemSlotII();
		Assert.Equal("Can't Use Item In Town", TextDamage.Instance.cText[0].text.text);
		// With the only pooled text still showing, a second caution is skipped.
		DataItem.Instance.UseItemSlotII();
		Assert.True(TextDamage.Instance.cText[0].isUse);
		Assert.Equal("Potion", DataItem.Instance.slotCode[1]);

		// While the player touches the guide, the Melee button opens the guide's line instead of
		// attacking.
		NpcMessage guide = World.Build<NpcMessage>("Guide", n => n.messageSet.Add(World.Line("Guide", "Hi")));
		EngineHost.Step();
		World.Enter(guide, player);
		CrossPlatformInputManager.SetAxis("Horizontal", -0.5f);
		EngineHost.Step(2);
		CrossPlatformInputManager.SetButtonDown("Melee");
		EngineHost.Step(2);
		Assert.Equal("Hi", ControlMessageBox.Instance.messageText.text);
		CrossPlatformInputManager.SetAxis("Horizontal", 0f);
		// With the box open and the axis back at 0, the player's x is expected to stay the same
		// for half a second.
		float x = player.transform.position.x;
		EngineHost.Run(0.5f);
		Assert.Equal(x, player.transform.position.x);

		// ManageController(false) hides the on-screen controller and blocks movement, and true
		// brings both back.
		ControlGUI.Instance.ManageController(false);
		Assert.False(ControlGUI.Instance.controller.activeSelf);
		Assert.False(GameManager.Instance.CanMove);
		ControlGUI.Instance.ManageController(true);
		Assert.True(ControlGUI.Instance.controller.activeSelf);
		Assert.True(GameManager.Instance.CanMove);
	}

	[Fact]
	public void LaddersPadsAndBouncesMoveThePlayer()
	{
		CharacterBehavior player = World.Town();
		World.Make<InputManager>("Input");
		// The ladder's platform is placed at y 10, and the ladder itself at x 3.
		Ladder ladder = World.Build<Ladder>("Ladder", l => l.ladderPlatform.transform.position = new Vector3(0, 10, 0));
		ladder.transform.position = new Vector3(3, 0, 0);
		// Clearing IsCollidingBelow means the player is not on the ground when it touches the
		// ladder.
		player._controller.State.IsCollidingBelow = false;
		World.Enter(ladder, player);
		CrossPlatformInputManager.SetAxis("Vertical", 1f);
		EngineHost.Step(2);
		Assert.True(player.BehaviorState.LadderClimbing);
		Assert.Equal(player.LadderSpeed, player._controller.Speed.y);
		// Staying in the ladder trigger moves the player to the ladder's x of 3.
		ladder.SendMessage("OnTriggerStay2D", player.GetComponent<Collider2D>());
		Assert.Equal(3f, player.transform.position.x);
		CrossPlatformInputManager.SetAxis("Vertical", 0f);
		EngineHost.Step(2);
		// With no vertical input, a climbing player is expected to hold its height.
		float y = player.transform.position.y;
		EngineHost.Run(0.5f);
		Assert.Equal(y, player.transform.position.y);
		// Leaving the ladder ends climbing, and the vertical speed turns negative.
		World.Exit(ladder, player);
		EngineHost.Step();
		Assert.False(player.BehaviorState.LadderClimbing);
		Assert.True(player._controller.Speed.y < 0);

		// At a ladder top, pressing down starts climbing downward with the controller's collisions
		// off. They are expected back on one step after leaving the top.
		LadderTop top = World.Make<LadderTop>("Ladder Top");
		top.SendMessage("OnTriggerStay2D", player.GetComponent<Collider2D>());
		CrossPlatformInputManager.SetAxis("Vertical", -1f);
		EngineHost.Step(2);
		Assert.True(player.BehaviorState.LadderClimbing);
		Assert.False(player._controller.collisionsOn);
		Assert.Equal(-player.LadderSpeed, player._controller.Speed.y);
		World.Exit(top, player);
		CrossPlatformInputManager.SetAxis("Vertical", 0f);
		EngineHost.Step();
		Assert.True(player._controller.collisionsOn);

		World.Enter(World.Make<Jumper>("Pad"), player);
		// The expected speed is Mathf.Sqrt(2 × 40 × 15) = sqrt(1200), about 34.641, compared to 3
		// decimal places.
		Assert.Equal(Mathf.Sqrt(2f * 40f * 15f), player._controller.Speed.y, 3);

		// noAnimation is set and bouncePower is 4, so the expected speed is sqrt(2 × 4 × 15) =
		// sqrt(120), about 10.954.
		BounceObject bounce = World.Build<BounceObject>("Mushroom", b => { b.noAnimation = true; b.bouncePower = 4; });
		EngineHost.Step();
		// The player is again taken off the ground before the bounce, as the ladder check needed.
		player._controller.State.IsCollidingBelow = false;
		World.Enter(bounce, player);
		Assert.Equal(Mathf.Sqrt(2f * 4f * 15f), player._controller.Speed.y, 3);
	}

	[Fact]
	public void GatheringANodeTakesItsTimeAndAChestOpensOnce()
	{
		CharacterBehavior player = World.Town();
		QuestManage quest = World.Quest(1);
		GameObject node = World.Make<MaterialAttribute>("Mushroom").gameObject;
		node.AddComponent<BoxCollider2D>();
		// The node needs the Material tag and a collider for contact. Its GatheringTime of 1
		// second is the wait the later timings check.
		node.tag = "Material";
		node.GetComponent<MaterialAttribute>().GatheringTime = 1f;
		// Entering the node enables gathering and shows the gather button.
		World.Enter(player.gathering, node.transform);
		Assert.True(player.gathering.canGathering);
		Assert.True(ButtonController.Instance.gatheringButton.activeSelf);
		player.gathering.Gathering();
		EngineHost.Run(0.5f);
		// Damage taken halfway through cancels the gather, so casting ends and the node survives
		// the next second.
		player.TakeDamage(10, null, "Normal", string.Empty, 0, 0f, string.Empty, null);
		Assert.False(player.BehaviorState.Casting);
		EngineHost.Run(1f);
		Assert.True(node != null);
		// An uninterrupted gather leaves the node standing at 0.9 s and removes it by 1.8 s. That
		// also brings the quest's main objective to 1 and ends casting.
		player.gathering.Gathering();
		Assert.True(player.BehaviorState.Casting);
		EngineHost.Run(0.9f);
		Assert.True(node != null);
		EngineHost.Run(0.9f);
		Assert.True(node == null);
		Assert.Equal(1, quest.questData.mainObjective.amountCurrent);
		Assert.False(player.BehaviorState.Casting);

		Chest chest = World.Make<Chest>("Chest");
		chest.gameObject.AddComponent<CircleCollider2D>();
		// A single hit opens the chest and turns off its collider, and the chest is expected to be
		// gone within 0.6 seconds.
		chest.TakeDamage(1, player.gameObject, "Power", string.Empty, 0, 0f, string.Empty, player.gameObject);
		Assert.True(chest.isOpen);
		Assert.False(chest.GetComponent<CircleCollider2D>().enabled);
		EngineHost.Run(0.6f);
		Assert.True(chest == null);
	}

	[Fact]
	public void APartnerIsSummonedOnlyWithOneAndTheButtonCoolsDown()
	{
		CharacterBehavior player = World.Town();
		World.Quest();
		GUISummonNPC summon = GUISummonNPC.Instance;
		// With no gate or partner prefab set up, Summon is expected to open no gate.
		summon.Summon();
		Assert.Null(Object.FindObjectOfType<DetectSummon>());

		GameObject gate = Resources.Supply("Summon Gate");
		gate.AddComponent<DetectSummon>();
		GameObject partner = Resources.Supply("Ireen");
		foreach (System.Type part in new[] { typeof(SpriteRenderer), typeof(Animator), typeof(CorgiController), typeof(CastingNPC), typeof(NPCBehavior) })
			partner.AddComponent(part);
		// The partner prefab starts with three magic slots at 0, so any later value there must
		// come from DataNPC.
		partner.GetComponent<NPCBehavior>().magicSlot.AddRange(new[] { 0, 0, 0 });
		DataNPC data = DataNPC.Instance;
		data.summonGate = gate;
		data.npcData[0].npc = partner;
		// AddNpc runs in town mode with replaceID 3001. It is expected to set npcID to 3001, slot
		// 0 to 2001 and attack to 100. Battle mode is then set for summoning.
		data.replaceID = 3001;
		ButtonController.Instance.controlMode = ButtonController.ControllerMode.TownMode;
		data.AddNpc();
		ButtonController.Instance.controlMode = ButtonController.ControllerMode.BattleMode;
		Assert.Equal(3001, data.npcID);
		Assert.Equal(2001, data.magicSlot[0]);
		Assert.Equal(100, data.attack);
		// Slot 2 becomes spell 2012 so the test can wait for the partner to choose it.
		data.magicSlot[2] = 2012;

		summon.Summon();
		DetectSummon opened = Object.FindObjectOfType<DetectSummon>();
		// The gate is expected 1.5 units to the right of the player.
		Assert.Equal(player.transform.position.x + 1.5f, opened.transform.position.x);
		EngineHost.Run(0.3f);
		NPCBehavior ireen = Object.FindObjectOfType<NPCBehavior>();
		// After 0.3 s the summoned partner carries the data's slot 0 spell, 2001.
		Assert.Equal(2001, ireen.magicSlot[0]);
		Assert.True(EngineHost.StepUntil(() => ireen.activeMagic, 200));
		Assert.Equal(DataMagic.Instance.activeMagic[0].pose, ireen.castType);
		// While the cooldown runs, another Summon opens no second gate.
		Assert.True(summon.cooldownCur > 0);
		summon.Summon();
		Assert.Single(Object.FindObjectsOfType<DetectSummon>());
		// Waits, with a limit of 500, until the partner's active index matches spell 2012. Five
		// seconds later the partner is expected to be gone.
		Assert.True(EngineHost.StepUntil(() => ireen != null && ireen.GetComponent<CastingNPC>().indexActive == DataMagic.Instance.ConvertIDToIndex(2012, "Active"), 500));
		EngineHost.Run(5f);
		Assert.True(ireen == null);
	}

	[Fact]
	public void AFallCostsItsPenaltyAndReturnsThePlayerToTheLastSavePoint()
	{
		CharacterBehavior player = World.Town();
		World.Quest();
		World.Build<ControlBlackScreen>("Black", null, GameObject.Find("UI Root").transform);
		FallSavePoint save = World.Make<FallSavePoint>("Save Point");
		// The save point's child Point at (5, 1, 0) is where the fall is expected to return the
		// player.
		World.Make<Transform>("Point", save.transform).position = new Vector3(5, 1, 0);
		// A penalty of 0.2 on HP of 50, as the check assumes, costs 10, leaving 40.
		FallPlatform pit = World.Build<FallPlatform>("Pit", p => p.percentPenalty = 0.2f);
		EngineHost.Step();
		World.Enter(save, player);
		player.transform.position = new Vector3(20, -10, 0);
		World.Enter(pit, player);
		// After 1.5 s the player is back at the point. After 0.6 s more, the cannot-move state is
		// expected to be cleared.
		EngineHost.Run(1.5f);
		Assert.Equal(new Vector3(5, 1, 0), player.transform.position);
		Assert.Equal(50 - 10, player.summaryStat.hp);
		EngineHost.Run(0.6f);
		Assert.False(player.BehaviorState.AbnormalCantMove);

		// The wall, with hpWall 2, is expected to survive one 9-point hit and fall on the second.
		// The damage amount does not decide it; the number of hits does.
		WallHP wall = World.Build<WallHP>("Wall", w => { w.hpWall = 2; w.gameObject.AddComponent<DestroyTime>().destroyTime = 100; });
		wall.TakeDamage(9, player.gameObject, "Power", string.Empty, 0, 0f, string.Empty, player.gameObject);
		EngineHost.Step();
		Assert.True(wall != null);
		wall.TakeDamage(9, player.gameObject, "Power", string.Empty, 0, 0f, string.Empty, player.gameObject);
		EngineHost.Step();
		Assert.True(wall == null);

		// The switch's PathFollow starts disabled. One hit enables it within 1.6 s, and a second
		// hit disables it at once.
		ControlSwitch lever = World.Build<ControlSwitch>("Switch", c => { c.gameObject.AddComponent<SpriteRenderer>(); c.pathSwitch = c.gameObject.AddComponent<PathFollow>(); c.pathSwitch.enabled = false; });
		lever.TakeDamage(1, player.gameObject, "Power", string.Empty, 0, 0f, string.Empty, player.gameObject);
		EngineHost.Run(1.6f);
		Assert.True(lever.pathSwitch.enabled);
		lever.TakeDamage(1, player.gameObject, "Power", string.Empty, 0, 0f, string.Empty, player.gameObject);
		Assert.False(lever.pathSwitch.enabled);

		player.summaryStat.hp = 10;
		// A Stimpack giving 15 raises HP from 10 to 25 on contact.
		World.Enter(World.Build<Stimpack>("Stimpack", s => s.HealthToGive = 15), player);
		Assert.Equal(25, player.summaryStat.hp);
		World.Make<GUIManager>("GUI");
		// Touching the slow zone halves Time.timeScale, and after 1.1 s it is back at 1.
		TimeModifier slow = World.Build<TimeModifier>("Slow", t => { t.gameObject.AddComponent<SpriteRenderer>(); t.gameObject.AddComponent<CircleCollider2D>(); });
		World.Enter(slow, player);
		Assert.Equal(0.5f, Time.timeScale);
		EngineHost.Run(1.1f);
		Assert.Equal(1f, Time.timeScale);
		World.Enter(World.Build<Coin>("Coin", c => c.PointsToAdd = 3), player);
		Assert.Equal(3, GameManager.Instance.Points);

		GameObject ball = Resources.Supply("Volcano Ball");
		ball.AddComponent<Rigidbody2D>();
		ball.AddComponent<MagicBullet>().TimeToLive = 10;
		// With spawnTime 1, staying 2.1 s is expected to produce three balls with damage 12.
		// TimeToLive 10 keeps them alive for both counts, and no new balls appear after leaving.
		SpawnVolcanic volcano = World.Build<SpawnVolcanic>("Volcano", v => { v.volcanoBall = ball; v.spawnTime = 1f; v.damage = 12; v.forcePower = 300; });
		EngineHost.Step();
		World.Enter(volcano, player);
		EngineHost.Run(2.1f);
		World.Exit(volcano, player);
		MagicBullet[] balls = Object.FindObjectsOfType<MagicBullet>();
		Assert.Equal(3, balls.Length);
		Assert.Equal(12, balls[0].Damage);
		EngineHost.Run(2f);
		Assert.Equal(3, Object.FindObjectsOfType<MagicBullet>().Length);

		Resources.Supply("Ice").AddComponent<Rigidbody2D>();
		// SpawnIceFall(4) is expected to make four copies of Ice, each with a gravityScale from
		// 0.15 to 0.3.
		World.Build<WendigoIceFall>("Ice Fall", w => w.iceFall = (GameObject)Resources.Load("Ice")).SpawnIceFall(4);
		Rigidbody2D[] ice = System.Array.FindAll(Object.FindObjectsOfType<Rigidbody2D>(), r => r.name == "Ice(Clone)");
		Assert.Equal(4, ice.Length);
		Assert.All(ice, r => Assert.InRange(r.gravityScale, 0.15f, 0.3f));
	}
}
