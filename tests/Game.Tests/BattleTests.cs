/*
 * Tests the game's combat by running it on the engine stubs. Each test class calls World.Reset in
 * its constructor, so xUnit's fresh instance per test starts from that reset. A test then builds
 * the town player and a quest through World, supplies any prefabs it needs and moves time on with
 * EngineHost.Step and Run before asserting on the game's singletons and components. BattleTests
 * draws the ultimate's symbol with the mouse after Casting.Cast(4). FightTests covers enemy sight
 * and patrol, melee, bolts, fields, buffs, and enemy death with its drops. Static state such as
 * DataMagic.Instance, Random's seed and Input persists within a test, so the order of setup steps
 * matters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	public BattleTests() { World.Reset(); }

	// The pointer held down along the points (screen units), then let go.
	static void Draw(params float[] xy)
	{
		// Points come as x,y pairs, so the count must be even. One unit is 100 pixels around (300,
		// 200): (1, 0.1) becomes (400, 210). The button stays held for one frame per point.
		for (int i = 0; i < xy.Length; i += 2)
		{
			Input.mousePosition = new Vector3(300 + 100 * xy[i], 200 + 100 * xy[i + 1], 0);
			Input.SetMouseButton(0, true);
			EngineHost.Step();
		}
		// The release gets a frame of its own, so the stroke has ended when this returns and
		// drawSuccess can be read at once.
		Input.SetMouseButton(0, false);
		EngineHost.Step();
	}

	/// <summary>
	/// Leaves the player casting Inferno from the special slot, with the game waiting for the drawn
	/// gesture.
	/// </summary>
	static CharacterBehavior UltimateReady()
	{
		CharacterBehavior player = World.Town();
		World.Quest();
		// The cast's Effect/CastFireSpecial prefab gets an RSMagicCircle with the spark effect and
		// a timeBetween of 0.5.
		RSMagicCircle circle = Resources.Supply("Effect/CastFireSpecial").AddComponent<RSMagicCircle>();
		circle.effectSpawn = (GameObject)Resources.Load("Effect/Spark");
		circle.timeBetween = 0.5f;
		// Inferno must be learned and placed in SlotSpecial, the slot that Cast(4) reaches.
		DataMagic.TemplateMagicActive inferno = DataMagic.Instance.activeMagic.First(m => m.magicName == "Inferno");
		inferno.isLearn = true;
		inferno.selectMagic = DataMagic.SelectMagic.SlotSpecial;
		// Setting mp to 60 before UpdateAttribute and RefilHPMP fills the pool. The first test
		// expects 30 left after the cast.
		player.mainStat.mp = 60;
		player.UpdateAttribute();
		player.RefilHPMP();
		// A full gauge of 100 lets the ultimate start, and the timeout test expects it back at 0.
		player.burstGuage = 100;
		EngineHost.Step();
		Casting.Instance.Cast(4);
		// Half a second after the cast, both drawSpell and the static drawing wait must be on.
		EngineHost.Run(0.5f);
		Assert.True(Casting.Instance.drawSpell);
		Assert.True(VariableStatic.waitDrawGesture);
		return player;
	}

	[Fact]
	public void DrawingTheSpellsSymbolCompletesTheUltimate()
	{
		CharacterBehavior player = UltimateReady();
		Assert.Equal(30, player.summaryStat.mp);

		// A flat zigzag from (0,0) to (4,0) is drawn first and must not count.
		Draw(0, 0, 1, 0.1f, 2, 0, 3, 0.1f, 4, 0);
		Assert.False(Casting.Instance.drawSuccess);
		// A closed path up to (1,2), down to (2,0) and back along the base to (0,0) succeeds and
		// lights the first symbol.
		Draw(0, 0, 0.5f, 1, 1, 2, 1.5f, 1, 2, 0, 1, 0, 0, 0);
		Assert.True(Casting.Instance.drawSuccess);
		Assert.True(ControlDrawMagic.Instance.symbol[0].activeSelf);

		// After 1.1 s the cast has gone through: CastType is 4 and the spell's name is the first
		// floating text.
		EngineHost.Run(1.1f);
		Assert.Equal(4, player.BehaviorState.CastType);
		Assert.Equal("Inferno", TextDamage.Instance.cText[0].text.text);
		// Inferno has no projectile of its own here, so a Flame prefab with a collider and a 5 s
		// MagicBullet becomes its magicOBJ before the spawn.
		GameObject flame = Resources.Supply("Flame");
		flame.AddComponent<CircleCollider2D>();
		flame.AddComponent<MagicBullet>().TimeToLive = 5;
		DataMagic.Instance.activeMagic.First(m => m.magicName == "Inferno").magicOBJ = flame;
		EnemyStatus slime = FightTests.Enemy(500, 20, 0);
		// SpawnMagicAttack is called by message, and the bullet's contact with the slime must take
		// hp.
		player.SendMessage("SpawnMagicAttack");
		World.Enter(Object.FindObjectOfType<MagicBullet>(), slime);
		Assert.True(slime.status.hp < 500);
		// The drawing wait outlasts the hit and is over within another 1.6 s, by which time
		// ActiveMagic is off too.
		Assert.True(VariableStatic.waitDrawGesture);
		EngineHost.Run(1.6f);
		Assert.False(VariableStatic.waitDrawGesture);
		Assert.False(player.BehaviorState.ActiveMagic);
	}

	[Fact]
	public void AnUltimateFailsWhenTheDrawingTimeRunsOut()
	{
		CharacterBehavior player = UltimateReady();
		// One stroke from (0,0) to (2,2), followed by 10.2 s for the drawing time to lapse.
		Draw(0, 0, 2, 2);
		EngineHost.Run(10.2f);
		Assert.False(Casting.Instance.drawSuccess);
		// Failure requests the SFX/Fail path, and it clears the repeat, the cast type, the wait
		// and the gauge.
		Assert.Contains("SFX/Fail", Resources.Requests);
		Assert.False(Casting.Instance.repeatCast);
		Assert.Equal(0, player.BehaviorState.CastType);
		Assert.False(VariableStatic.waitDrawGesture);
		Assert.Equal(0, player.burstGuage);
	}
}

public class FightTests
{
	public FightTests() { World.Reset(); }

	/// <summary>
	/// Builds a wild Slime carrying each component its scripts fetch. Every name in World.Effects
	/// gets a buff effect. The slime has enemy ID 7, which one test sets as the objective, gives 5
	/// exp and is weak to water. Its hp, at and df come from the arguments.
	/// </summary>
	public static EnemyStatus Enemy(int hp, int at, int df)
	{
		return World.Build<EnemyStatus>("Slime", e =>
		{
			e.tag = "Enemy";
			foreach (System.Type part in new[] { typeof(SpriteRenderer), typeof(Animator), typeof(CorgiController), typeof(BoxCollider2D), typeof(EnemyBuff), typeof(AIMovement), typeof(ItemDrop) })
				e.gameObject.AddComponent(part);
			e.GetComponent<AIMovement>().enemyNatural = AIMovement.EnemyNatural.Wild;
			foreach (string name in World.Effects)
				e.GetComponent<EnemyBuff>().buffEffect.Add(new EnemyBuff.BuffEffect { buffname = name, buffEffect = World.Effect(e.gameObject, name), sfxIn = "", sfxOut = "" });
			e.enemyName = "Slime";
			e.enemyID = 7;
			e.expGive = 5;
			e.weakElement = "Water";
			e.status.hp = hp; e.status.at = at; e.status.df = df;
		});
	}

	[Fact]
	public void AWildEnemySeesThePlayerAlongItsRayAndChases()
	{
		CharacterBehavior player = World.Town();
		World.Quest();
		EnemyStatus slime = Enemy(100, 20, 5);
		// The player stands 5 units to the right at y 0.2, along the slime's sight ray.
		player.transform.position = new Vector3(5, 0.2f, 0);
		// The slime's contact with the Camera Zone's DetectEnemyCode wakes it. Three frames later
		// it targets the player, faces right and moves at its Speed.
		World.Enter(World.Make<DetectEnemyCode>("Camera Zone"), slime);
		EngineHost.Step(3);
		AIMovement ai = slime.GetComponent<AIMovement>();
		Assert.Same(player.gameObject, ai.target);
		Assert.True(ai.CharacterFacingRight);
		Assert.Equal(ai.Speed, slime.GetComponent<CorgiController>().Speed.x);
		// One unit past ViewDistance on the far side, the player is out of sight, and two frames
		// later the slime stands still.
		player.transform.position = new Vector3(-ai.ViewDistance - 1, 0.2f, 0);
		EngineHost.Step(2);
		Assert.Equal(0f, slime.GetComponent<CorgiController>().Speed.x);
	}

	[Fact]
	public void APatrolFacesItsWayAndAnAttackWithNoDelayComesAgain()
	{
		CharacterBehavior player = World.Town();
		World.Quest();
		EnemyStatus slime = Enemy(100, 20, 5);
		AIMovement ai = slime.GetComponent<AIMovement>();
		// The slime patrols only, between x -3 and x 3, starting with its x scale flipped to -1.
		ai.enemyNatural = AIMovement.EnemyNatural.MoveOnly;
		ai.limitMoveLeft = World.Make<Transform>("Left");
		ai.limitMoveLeft.position = new Vector3(-3, 0, 0);
		ai.limitMoveRight = World.Make<Transform>("Right");
		ai.limitMoveRight.position = new Vector3(3, 0, 0);
		slime.transform.localScale = new Vector3(-1, 1, 1);
		slime.attackAnimation = true;
		// With no ray check and no delay, an attack can start again at once.
		ai.ignoreRayAttack = true;
		ai.delayAttack = 0;
		// The player at x 50 is far off, so only the patrol runs at first.
		player.transform.position = new Vector3(50, 0, 0);
		EngineHost.Step();
		World.Enter(World.Make<DetectEnemyCode>("Camera Zone"), slime);
		EngineHost.Step(3);
		// Facing right goes with a negative x scale and a positive x speed.
		Assert.Equal(ai.CharacterFacingRight, slime.transform.localScale.x < 0);
		Assert.Equal(ai.CharacterFacingRight, slime.GetComponent<CorgiController>().Speed.x > 0);

		// With the player on top of it as the target, the slime attacks. After TurnOffAttack, two
		// frames are enough for a new attack because delayAttack is 0.
		ai.target = player.gameObject;
		player.transform.position = slime.transform.position;
		EngineHost.Step();
		Assert.True(ai.isAttack);
		slime.SendMessage("TurnOffAttack");
		EngineHost.Step(2);
		Assert.True(ai.isAttack);
	}

	[Fact]
	public void MeleeHitsOnlyDuringASwingAndItsPassivesStrikeHardAndPush()
	{
		CharacterBehavior player = World.Town();
		World.Quest();
		player.gameObject.AddComponent<CharacterMelee>();
		EnemyStatus slime = Enemy(100, 20, 0);
		MeleeWeapon sword = player.GetComponent<PlayerAvatar>().meleeScript;
		// The sword touching the slime outside a swing does no damage.
		EngineHost.Step();
		World.Enter(sword, slime);
		Assert.Equal(100, slime.status.hp);

		// Both passives are on and both chances are 100, so every swing hit is critical and knocks
		// back.
		DataMagic.Instance.criticalStrike = DataMagic.Instance.powerKnockback = true;
		sword.CriticalChance = sword.KnockbackChance = 100;
		player.GetComponent<CharacterMelee>().Melee();
		World.Enter(sword, slime);
		// hp must land at 90 or 91, so this hit deals 9 or 10.
		Assert.InRange(slime.status.hp, 100 - 10, 100 - 9);
		Assert.True(slime.GetComponent<AIMovement>().takeAttack);
		Assert.Equal(new Vector2(sword.KnockbackX, sword.KnockbackY), slime.GetComponent<CorgiController>().Speed);
		// After 1 s takeAttack has cleared and the swing is over, so a further touch changes
		// nothing.
		EngineHost.Run(1f);
		Assert.False(slime.GetComponent<AIMovement>().takeAttack);
		int hp = slime.status.hp;
		World.Enter(sword, slime);
		Assert.Equal(hp, slime.status.hp);
	}


	/// <summary>
	/// Supplies the bolt for the first active spell (5 s life, speed 10) and the loot prefab that
	/// ItemDrop spawns, which lasts 10 s.
	/// </summary>
	static void Art()
	{
		GameObject bolt = Resources.Supply("Bolt");
		bolt.AddComponent<CircleCollider2D>();
		MagicBullet bullet = bolt.AddComponent<MagicBullet>();
		bullet.TimeToLive = 5;
		bullet.Speed = 10;
		DataMagic.Instance.activeMagic[0].magicOBJ = bolt;
		GameObject loot = Resources.Supply("Loot");
		foreach (System.Type part in new[] { typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(ItemPropertie) })
			loot.AddComponent(part);
		loot.GetComponent<ItemPropertie>().destroyTime = 10;
		DataMaterial.Instance.itemPref = loot;
	}

	[Fact]
	public void ASpellCostsMpStartsItsCooldownAndItsBoltCarriesTheDamage()
	{
		CharacterBehavior player = World.Town();
		World.Quest();
		Art();
		DataMagic.Instance.activeMagic[0].selectMagic = DataMagic.SelectMagic.Slot1;
		// Fire spells get a 0.2 mp cut and a 0.5 damage bonus once UpdateAttribute applies them.
		player.equipStat.elementEnchance.fireMpDec = 0.2f;
		player.equipStat.elementEnchance.fireEnchance = 0.5f;
		player.UpdateAttribute();
		EngineHost.Step();

		// This replays the seed the cast will use: an int draw in [3, 8), then the 0.8 to 1.2
		// roll. The seed is set again so the cast makes the same draws.
		Random.InitState(9);
		Random.Range(3, 8);
		float roll = Random.Range(0.8f, 1.2f);
		Random.InitState(9);
		Casting.Instance.Cast(1);
		// Mp falls from 25 to 17, so 8 mp are spent with fireMpDec applied.
		Assert.Equal(25 - 8, player.summaryStat.mp);
		Assert.InRange(Casting.Instance.cooldownSlotI, 2.9f, 3f);
		MagicBullet bolt = Object.FindObjectOfType<MagicBullet>();
		// Damage is (5 * 1.35 + 10) * 1.5 * roll, truncated. With a roll of 1 that is 16.75 * 1.5
		// = 25.125, so 25.
		Assert.Equal((int)((5 * 1.35f + 10) * 1.5f * roll), bolt.Damage);
		Assert.Equal("Fire", bolt.magicType);
		Vector3 start = bolt.transform.position;
		EngineHost.Step(5);
		Assert.True(bolt.transform.position.x > start.x);

		// A cast during the cooldown spends nothing.
		Casting.Instance.Cast(1);
		Assert.Equal(17, player.summaryStat.mp);
		EngineHost.Run(0.5f);
		Casting.Instance.Cast(1);
		Assert.False(PlayerBuff.Instance.immuneBuff);
		// About 3.1 s have passed since the cast, so the cooldown has run out.
		EngineHost.Run(2.6f);
		Assert.Equal(0f, Casting.Instance.cooldownSlotI);
		// With 5 mp, below the 8 the spell costs, the cast is refused and says so.
		player.summaryStat.mp = 5;
		Casting.Instance.Cast(1);
		Assert.Equal(5, player.summaryStat.mp);
		Assert.Equal("Insufficient MP", TextDamage.Instance.cText[0].text.text);
	}

	[Fact]
	public void ASpellWithACastTimeSpawnsItsBoltWhenThePoseSendsActiveMagic()
	{
		CharacterBehavior player = World.Town();
		World.Quest();
		Art();
		DataMagic.Instance.activeMagic[0].selectMagic = DataMagic.SelectMagic.Slot1;
		// With a cast time of 1 s, the pose runs first and no bolt appears until ActiveMagic is
		// sent.
		DataMagic.Instance.activeMagic[0].castime = 1f;
		EngineHost.Step();

		Casting.Instance.Cast(1);
		Assert.True(player.BehaviorState.Casting);
		EngineHost.Run(1.1f);
		Assert.False(player.BehaviorState.Casting);
		Assert.Null(Object.FindObjectOfType<MagicBullet>());
		player.SendMessage("ActiveMagic");
		Assert.NotNull(Object.FindObjectOfType<MagicBullet>());

		// After 3 s a cast spends 10 mp (25 to 15). PCanCast lets the next cast through, which
		// spends 10 more, leaving 5.
		EngineHost.Run(3f);
		Casting.Instance.Cast(1);
		Assert.Equal(15, player.summaryStat.mp);
		player.SendMessage("PCanCast");
		Casting.Instance.Cast(1);
		Assert.Equal(5, player.summaryStat.mp);
	}

	[Fact]
	public void AHoldSpellFliesOnItsReducedCostUntilReleased()
	{
		CharacterBehavior player = World.Town();
		World.Quest();
		DataMagic.Instance.activeMagic.Find(m => m.magicName == "Holy Wing").selectMagic = DataMagic.SelectMagic.Slot2;
		player.equipStat.elementEnchance.holyMpDec = 0.5f;
		player.UpdateAttribute();
		EngineHost.Step();
		player.summaryStat.mp = 8;
		Casting.Instance.Cast(2);
		// Holy Wing spends 5 mp on casting with holyMpDec at 0.5: 8 becomes 3.
		Assert.Equal(8 - 5, player.summaryStat.mp);
		Assert.True(player.BehaviorState.Jetpacking);
		// HealingMP(10) gives 13 after 0.1 s. A further 1 s of flight drains 3, leaving 10.
		player.HealingMP(10);
		EngineHost.Run(0.1f);
		Assert.Equal(13, player.summaryStat.mp);
		EngineHost.Run(1f);
		Assert.Equal(10, player.summaryStat.mp);
		Casting.Instance.CastCancel(2);
		Assert.False(player.BehaviorState.Jetpacking);
		Assert.False(PlayerBuff.Instance.immuneBuff);
	}

	[Fact]
	public void FieldsAndBoltsHoldCancelAndPushByTheirRules()
	{
		CharacterBehavior player = World.Town();
		World.Quest();
		// Both enemies are held by the field. The one that leaves gets its controller back, while
		// the other stays off.
		GrivityField field = World.Build<GrivityField>("Gravity Field", f => f.liveTime = 10);
		EnemyStatus first = Enemy(100, 0, 0), second = Enemy(100, 0, 0);
		World.Enter(field, first);
		World.Enter(field, second);
		World.Exit(field, second);
		Assert.True(second.GetComponent<CorgiController>().enabled);
		Assert.False(first.GetComponent<CorgiController>().enabled);

		GameObject boom = Resources.Supply("Boom");
		// Each call builds a bolt named after its element, with a 5 s life, a collider and Boom as
		// the effect on destruction.
		System.Func<string, MagicBullet> bolt = type => World.Build<MagicBullet>(type + " Bolt", b => { b.magicType = type; b.TimeToLive = 5; b.DestroyedEffect = boom; b.gameObject.AddComponent<CircleCollider2D>(); });
		MagicBullet wind = bolt("Wind");
		// An Earth bolt meeting a Wind bolt leaves the Wind bolt alive after the frame.
		World.Enter(bolt("Earth"), wind);
		EngineHost.Step();
		Assert.True(wind != null);

		// Counts Boom clones by name, so explosions are compared before and after.
		System.Func<int> booms = () => System.Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.name == "Boom(Clone)").Length;
		int before = booms();
		WallHP ice = World.Build<WallHP>("Ice Wall", w => { w.hpWall = 5; w.gameObject.AddComponent<BoxCollider2D>(); });
		ice.tag = "IceWall";
		BoxCollider2D platform = World.Make<BoxCollider2D>("Platform");
		platform.tag = "Platform";
		// A fire bolt hitting the ice wall and a hitPlatform bolt hitting a platform each leave
		// one Boom, two in all.
		World.Enter(bolt("Fire"), ice);
		MagicBullet low = bolt("Fire");
		low.hitPlatform = true;
		World.Enter(low, platform);
		EngineHost.Step();
		Assert.Equal(before + 2, booms());

		// A Dark bolt flying right for three frames pushes an airborne player to the right.
		MagicBullet shot = bolt("Dark");
		shot.isRight = true;
		shot.Speed = 10;
		EngineHost.Step(3);
		player._controller.State.IsCollidingBelow = false;
		World.Enter(shot, player);
		Assert.True(player._controller.Speed.x > 0);
	}

	[Fact]
	public void BuffAndRecoverSpellsBuffOrHeal()
	{
		CharacterBehavior player = World.Town();
		World.Quest();
		DataMagic.TemplateMagicActive stone = DataMagic.Instance.activeMagic.Find(m => m.magicName == "Stone Body");
		DataMagic.TemplateMagicActive heal = DataMagic.Instance.activeMagic.Find(m => m.magicName == "Heal");
		stone.selectMagic = DataMagic.SelectMagic.Slot2;
		heal.selectMagic = DataMagic.SelectMagic.Slot3;
		heal.magicOBJ = (GameObject)Resources.Load("Effect/Heal");
		EngineHost.Step();

		Casting.Instance.Cast(2);
		EngineHost.Step();
		Assert.True(DisplayBuff.Instance.buffWindow[0].enabled);
		Assert.True(PlayerBuff.Instance.FindBuff("Stone Body"));
		Assert.True(PlayerBuff.Instance.stoneBody);
		// Stone Body adds 10 to the base df of 5, and the bonus is gone within 10.5 s.
		Assert.Equal(5 + 10, player.summaryStat.df);
		EngineHost.Run(10.5f);
		Assert.False(PlayerBuff.Instance.stoneBody);
		Assert.Equal(5, player.summaryStat.df);

		player.summaryStat.hp = 10;
		Casting.Instance.Cast(3);
		Assert.True(player.summaryStat.hp > 10);
	}

	[Fact]
	public void EnemiesTakeHitsByTheRuleDieAndGiveTheirRewards()
	{
		CharacterBehavior player = World.Town();
		QuestManage quest = World.Quest();
		// Objective ID 7 matches the slime's enemyID, so its death counts toward the objective.
		quest.questData.mainObjective.objectiveID = 7;
		Art();
		EnemyStatus slime = Enemy(100, 20, 5);
		slime.GetComponent<ItemDrop>().itemDropList.Add(new ItemDrop.ItemDropProp { itemName = "Fire Stone I", percentDrop = 100, amount = new Vector2(2, 2) });
		EngineHost.Step();

		// The same seed is set twice so the roll read here is the one TakeDamage draws. hp drops
		// by floor(20 * roll), for example floor(20 * 1.1) = 22, leaving 78.
		Random.InitState(4);
		float roll = Random.Range(0.8f, 1.2f);
		Random.InitState(4);
		slime.TakeDamage(25, player.gameObject, "Fire", string.Empty, 0, 0f, string.Empty, player.gameObject);
		Assert.Equal(100 - Mathf.FloorToInt(20 * roll), slime.status.hp);
		Assert.Equal("Slime", NormalEnemyGuage.Instance.hpText.text);

		GiveDamageToPlayer touch = slime.gameObject.AddComponent<GiveDamageToPlayer>();
		EngineHost.Step();
		int hp = player.summaryStat.hp;
		World.Enter(touch, player);
		Assert.True(player.summaryStat.hp < hp);

		// A stun at 100% chance for 2 s means the slime's touch then does no harm.
		slime.TakeDamage(5, player.gameObject, "Fire", "Stun", 100, 2f, string.Empty, null);
		Assert.True(slime.stun);
		hp = player.summaryStat.hp;
		World.Enter(touch, player);
		Assert.Equal(hp, player.summaryStat.hp);

		slime.TakeDamage(500, player.gameObject, "Water", string.Empty, 0, 0f, string.Empty, null);
		Assert.Equal(0, slime.status.hp);
		Assert.Equal(5, quest.expGet);
		Assert.Equal(1, quest.questData.mainObjective.amountCurrent);
		ItemPropertie loot = Object.FindObjectOfType<ItemPropertie>();
		Assert.Equal("Fire Stone I", loot.itemName);
		Assert.Equal(2, loot.amountSet);
		EngineHost.Run(0.6f);
		Assert.True(slime == null);

		// Picking up the loot records the material and shows "2 Fire Stone I".
		World.Enter(loot, player);
		Assert.Equal("Fire Stone I", quest.materialGet[0].materialName);
		Assert.Equal("2 Fire Stone I", DisplayItemGet.Instance.itemDetail.text);

		// A drop of one to three gives each amount, the top one too.
		ItemDrop drop = World.Make<ItemDrop>("Drop");
		drop.itemDropList = new System.Collections.Generic.List<ItemDrop.ItemDropProp> { new ItemDrop.ItemDropProp { itemName = "Ore", percentDrop = 100, amount = new Vector2(1, 3) } };
		for (int i = 0; i < 30; i++) drop.SetItemDrop();
		var amounts = System.Array.FindAll(Object.FindObjectsOfType<ItemPropertie>(), p => p.itemName == "Ore");
		// The distinct amounts, sorted, must be exactly 1, 2 and 3, so a Vector2(1, 3) range
		// includes its upper end.
		Assert.Equal(new[] { 1, 2, 3 }, System.Array.ConvertAll(amounts, p => p.amountSet).Distinct().OrderBy(a => a));
	}
}
