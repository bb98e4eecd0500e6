// Test helper: resets the engine stand-in and the game's static state, and builds the objects that
// the game's scenes hold (as their inspectors would set them).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;

static class World
{
	static readonly FieldInfo[] statics = typeof(VariableStatic).GetFields(BindingFlags.Static | BindingFlags.Public);
	static readonly object[] fresh = Array.ConvertAll(statics, f => f.GetValue(null));

	public static void Reset(bool keepSaves = false)
	{
		EngineHost.Reset(keepSaves);
		CrossPlatformInputManager.Reset();
		// Statics keep their values for the whole run, as in the game: start each test fresh.
		for (int i = 0; i < statics.Length; i++) statics[i].SetValue(null, fresh[i]);
	}

	public static T Make<T>(string name, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>The physics' part: who enters or leaves a trigger.</summary>
	public static void Enter(Component trigger, Component who) { trigger.SendMessage("OnTriggerEnter2D", who.GetComponent<Collider2D>()); }
	public static void Exit(Component trigger, Component who) { trigger.SendMessage("OnTriggerExit2D", who.GetComponent<Collider2D>()); }

	/// <summary>The object at an "A/B/C" path of the scene, made where it is missing.</summary>
	public static GameObject At(string path)
	{
		string[] parts = path.Split('/');
		GameObject go = GameObject.Find(parts[0]) ?? new GameObject(parts[0]);
		foreach (string part in parts.Skip(1))
		{
			Transform t = go.transform.Find(part);
			go = t != null ? t.gameObject : Child(go.transform, part);
		}
		return go;
	}

	public static T At<T>(string path) where T : Component
	{
		GameObject go = At(path);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	public static UILabel Label(string name = "Label") { return Make<UILabel>(name); }

	/// <summary>The sound manager every scene keeps: an AudioSource for music and one for effects.</summary>
	public static SoundManagerA Sound()
	{
		var go = new GameObject("SoundManager");
		go.SetActive(false);
		go.AddComponent<AudioSource>();
		SoundManagerA s = go.AddComponent<SoundManagerA>();
		s.sfxPlayer = go.AddComponent<AudioSource>();
		s.bgmVolume = 1f;
		s.sfxVolume = 1f;
		go.SetActive(true);
		return s;
	}

	/// <summary>
	/// The player as its prefab holds it: the Corgi controller, look, buffs (with effect objects for
	/// the ailments) and CharacterBehavior with the creation values, tagged Player.
	/// </summary>
	public static CharacterBehavior Player()
	{
		var go = new GameObject("Player(Clone)");
		go.tag = "Player";
		go.layer = LayerMask.NameToLayer("Player");
		go.SetActive(false);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		go.AddComponent<CorgiController>();
		go.AddComponent<PlayerBounds>();
		go.AddComponent<BoxCollider2D>();
		PlayerAvatar avatar = go.AddComponent<PlayerAvatar>();
		avatar.avatarSet.Add(new PlayerAvatar.AvatarSet());
		avatar.playerRank = PlayerRank.Rank5;
		avatar.meleeScript = Child(go.transform, "Weapon").AddComponent<MeleeWeapon>();
		PlayerBuff buff = go.AddComponent<PlayerBuff>();
		foreach (string name in Effects.Concat(new[] { "Wind Body", "Stone Body", "Shadow Mist", "God Mode", "Thorn Reflect", "Auto Resurrection", "Magic Ark", "Reckless Wave", "Naturalize Recycle", "Aqua Barrier" }))
			buff.buffEffect.Add(new PlayerBuff.BuffEffect { buffname = name, buffEffect = Effect(go, name), sfxIn = "", sfxOut = "" });
		Wire(Child(go.transform, "Gathering").AddComponent<GatheringDetect>());
		go.AddComponent<MagicFly>();
		Casting casting = go.AddComponent<Casting>();
		Wire(casting);
		casting.tranformBullet = new[] { go.transform, Child(go.transform, "Spawn1").transform, Child(go.transform, "Spawn2").transform };
		CharacterBehavior cb = go.AddComponent<CharacterBehavior>();
		cb.playerName = "Hero";
		cb.mainStat.hp = 50; cb.mainStat.mp = 25; cb.mainStat.at = 5; cb.mainStat.df = 5; cb.mainStat.mg = 5;
		go.SetActive(true);
		return cb;
	}

	public static readonly string[] Effects = { "Burn", "Freeze", "Stun", "Hex" };

	/// <summary>A buff's effect object on its owner, off until the buff starts.</summary>
	public static GameObject Effect(GameObject owner, string name)
	{
		GameObject effect = Child(owner.transform, name);
		effect.SetActive(false);
		if (name == "Freeze") effect.AddComponent<ParticleSystem>().gameObject.AddComponent<HoldParticle>();
		return effect;
	}

	/// <summary>What a battle scene holds for hits: effects, floating texts, sound, camera.</summary>
	public static void BattleServices()
	{
		Make<EffectManager>("EffectManager");
		TextDamage text = Make<TextDamage>("TextDamage");
		var pooled = new GameObject("Text", typeof(TextMesh), typeof(MeshRenderer), typeof(Rigidbody), typeof(TextOutline));
		text.cText.Add(pooled.AddComponent<ControlText>());
		Sound();
		Make<Camera>("Main Camera").tag = "MainCamera";
		Camera.main.gameObject.AddComponent<CameraController>();
		Build<NormalEnemyGuage>("Enemy Gauge", g => g.textOutline.gameObject.AddComponent<TextMesh>());
	}

	/// <summary>
	/// The School hub as its scene holds it: the player, the shared data spawned from Resources,
	/// sound, effects, camera and the UI singletons, in town mode; then the frames that let their
	/// delayed set-up run.
	/// </summary>
	public static CharacterBehavior Town()
	{
		CharacterBehavior player = Player();
		BattleServices();
		Make<SettingPrefStart>("Setting");
		Transform ui = GameObject.Find("UI Root").transform;
		Wire(ui.gameObject.AddComponent<ControlGUI>());
		Make<SaveData>("SaveData", ui);
		Build<ButtonController>("ButtonController", b =>
		{
			b.controlMode = ButtonController.ControllerMode.TownMode;
			for (int i = 0; i < 3; i++) b.button.Add(Wire(new ButtonController.ButtonSprite(), b));
		}, ui);
		Build<DataItem>("DataItem", d =>
		{
			for (int i = 0; i < 3; i++)
			{
				d.slotCode.Add("");
				d.slotCodeDef.Add("");
				d.itemSlot.Add(Child(d, "Slot" + i));
				d.itemSlotShop.Add(Child(d, "ShopSlot" + i));
				Child(d.itemSlot[i].transform, "Icon").AddComponent<UI2DSprite>();
				Child(d.itemSlotShop[i].transform, "Icon").AddComponent<UI2DSprite>();
			}
		}, ui);
		Build<PauseMenu>("PauseMenu", p =>
		{
			p._qInfo = Build<QuestInfo>("Quest Info", q =>
			{
				for (int i = 0; i < 3; i++) q.objectiveDescript.Add(Wire(new QuestInfo.ObjectiveDescript(), q));
			}, p.transform);
			foreach (GameObject button in new[] { p.questInfoButton, p.abandonButton })
			{
				button.AddComponent<TweenPosition>();
				Child(button.transform, "Label").AddComponent<TweenAlpha>();
			}
		}, ui);
		Build<GUISummonNPC>("GUISummonNPC", null, ui);
		Build<RankingBoard>("RankingBoard", r =>
		{
			r.gameObject.AddComponent<UI2DSprite>();
			foreach (var league in new[] { r.rank5, r.rank4, r.rank3, r.rank2, r.rank1 })
				for (int i = 0; i < 9; i++) league.Add(new RankingBoard.StudentProfile { name = "Student " + league.Count, score = 100 * (9 - i) });
			for (int i = 0; i < 10; i++)
			{
				r.profileSort.Add(new RankingBoard.StudentProfile());
				r.profile.Add(Build<MProfileRank>("Row" + i, row => row.gameObject.AddComponent<TweenPosition>().gameObject.AddComponent<SetTweenPos>(), r.transform));
			}
		}, ui);
		Build<DisplayBuff>("DisplayBuff", d =>
		{
			for (int i = 0; i < 6; i++) d.buffWindow.Add(Child(d, "Window" + i).AddComponent<UI2DSprite>());
		}, ui);
		Build<ForgeMenu>("Forge", f => f.gameObject.AddComponent<NpcMessage>(), ui);
		Make<UpdateFace>("Face", Make<Transform>("Frame", Make<Transform>("Stat", ui))).gameObject.AddComponent<UISprite>();
		Build<SaveMenu>("Save Menu", null, ui);
		Build<SummaryScreen>("Summary", sum =>
		{
			for (int i = 0; i < 3; i++) sum.starMission.Add(Child(sum, "Star" + i).AddComponent<UISprite>());
			for (int i = 0; i < 8; i++)
			{
				GameObject reward = Child(sum, "Reward" + i);
				reward.AddComponent<UILabel>();
				reward.AddComponent<TweenAlpha>();
				Child(reward.transform, "Icon").AddComponent<UI2DSprite>();
				reward.SetActive(false);
				sum.rewardOBJ.Add(reward);
			}
			foreach (System.Type tween in new[] { typeof(TweenAlpha), typeof(TweenScale), typeof(TweenPosition) }) sum.textLevelup.AddComponent(tween);
		}, ui);
		Build<DescriptionText>("Description", d =>
		{
			d.questText.AddComponent<UILabel>();
			d.questText.AddComponent<TypewriterEffect>();
			d.timerGroupText.AddComponent<TweenAlpha>();
			foreach (GameObject text in new[] { d.questText, d.missionFailedText, d.missionClearText })
				foreach (System.Type tween in new[] { typeof(TweenAlpha), typeof(TweenScale) })
					if (text.GetComponent(tween) == null) text.AddComponent(tween);
		}, ui);
		Build<DisplayItemGet>("Item Get", null, ui);
		Build<BossHPBar>("Boss HP", b => b.hpSlider.gameObject.AddComponent<TweenAlpha>(), ui);
		Build<SaveExitMenu>("Save Exit Menu", null, ui);
		MessageBox(ui);
		Build<ControlBlackScreen>("Black Screen", null, ui);
		Build<UltimateMagicDisable>("Ultimate Area", null, ui);
		Build<ControlDrawMagic>("Draw Magic", d =>
		{
			foreach (GameObject part in new[] { d.blackScreen, d.magicCircleCount, d.magicCircle }) part.AddComponent<TweenAlpha>();
			d.magicCircleCount.AddComponent<UI2DSprite>();
			d.magicCircleCount.AddComponent<AudioSource>();
			foreach (var f in typeof(ControlDrawMagic).GetFields().Where(f => f.FieldType == typeof(FollowMouse)))
				f.SetValue(d, Child(d, f.Name).AddComponent<ParticleSystem>().gameObject.AddComponent<FollowMouse>());
			foreach (string spell in new[] { "Inferno", "Tidal Wave" })
			{
				GameObject symbol = Child(d, spell);
				symbol.SetActive(false);
				foreach (Type tween in new[] { typeof(TweenScale), typeof(TweenRotation), typeof(TweenColor), typeof(TweenAlpha) }) symbol.AddComponent(tween);
				d.symbol.Add(symbol);
			}
			d.gameObject.AddComponent<DrawGesture>();
			d.burstGuage.AddComponent<UISprite>();
			d.burstGuage.AddComponent<TweenColor>().enabled = false;
			for (int i = 0; i < 7; i++) d.elementColor.Add(Color.white);
			player.burst = d.burstGuage.GetComponent<UISprite>();
		}, ui);
		EngineHost.Run(1f);
		return player;
	}

	/// <summary>The message box with its three choice buttons and the choices it knows.</summary>
	public static ControlMessageBox MessageBox(Transform parent, bool introMode = false)
	{
		return Build<ControlMessageBox>("Message Box", m =>
		{
			m.introMode = introMode;
			for (int i = 0; i < 3; i++)
			{
				UISprite button = Child(m, "Choice" + i).AddComponent<UISprite>();
				Child(button, "Icon").AddComponent<UI2DSprite>();
				Child(button, "Label").AddComponent<UILabel>();
				m.chooseButton.Add(button);
			}
			foreach (string choice in new[] { "End", "Next", "Quest", "Shop", "Forge", "Learn", "Leave", "Invite" })
				m.symbolDecision.Add(new ControlMessageBox.SymbolDecision { symbolName = choice });
		}, parent);
	}

	/// <summary>A line of dialogue with its choices, as the inspector holds it.</summary>
	public static MessageSet Line(string name, string text, string choiceI = "End", string choiceII = "")
	{
		return new MessageSet { npcName = name, message = text, messageTH = text, decisionI = choiceI, decisionII = choiceII, decisionIII = "", picCode = "" };
	}

	/// <summary>The level map's bounds (with the free bounds) and its areas, as a warp needs them.</summary>
	public static IndexLevelBound Level(params string[] areas)
	{
		IndexLevelBound bounds = At<IndexLevelBound>("Level/LevelManagers/LevelBounds");
		bounds.gameObject.AddComponent<LevelLimits>();
		Bound(bounds, "FreeBounds");
		Build<LevelEnable>("Areas", a => { foreach (string area in areas) a.levels.Add(Child(a, area)); });
		return bounds;
	}

	public static BoxCollider2D Bound(IndexLevelBound index, string name)
	{
		BoxCollider2D box = Make<BoxCollider2D>(name, index.transform);
		index.boundLimit.Add(new IndexLevelBound.BoundLimit { bound = box });
		return box;
	}

	/// <summary>The character menu with its spell icons, and the spell list it opens.</summary>
	public static Menu MenuScreen()
	{
		Menu menu = Build<Menu>("Menu", m =>
		{
			foreach (UISprite icon in new[] { m.passive01, m.passive02, m.passive03, m.active01, m.active02, m.active03, m.special })
			{
				icon.gameObject.AddComponent<SetReplaceMagic>();
				Child(icon, "Label").AddComponent<UILabel>();
			}
			m.magicCircle.gameObject.AddComponent<TweenAlpha>();
			for (int i = 0; i < 8; i++) m.magicCircleColor.Add(Color.white);
		});
		Build<ManageMagicList>("Magic List", l =>
		{
			l.gameObject.AddComponent<UISprite>();
			l.menu = menu;
			l.selectMagic.AddComponent<UISprite>();
			Child(l.selectMagic.transform, "Ring").AddComponent<ParticleSystem>().gameObject.AddComponent<SettingRingColor>();
			for (int i = 0; i < 12; i++) l.magicList.Add(Child(l, "Entry" + i).AddComponent<UISprite>().gameObject.AddComponent<SetReplaceMagic>());
		});
		EngineHost.Step();
		return menu;
	}

	/// <summary>
	/// A quest map's manager over the given quest of the board, in battle mode, on top of Town.
	/// </summary>
	public static QuestManage Quest(int index = 0)
	{
		ButtonController.Instance.controlMode = ButtonController.ControllerMode.BattleMode;
		DataQuest.Instance.selectIndexQuest = index;
		QuestManage q = Build<QuestManage>("QuestManage", m => m.questData = DataQuest.Instance.dataQuest[index]);
		EngineHost.Step();
		return q;
	}

	/// <summary>
	/// Builds a scene object inactive, fills its empty inspector references to engine and UI parts
	/// with child objects (as the scene's hierarchy would), lets the caller set the rest, then
	/// activates it.
	/// </summary>
	public static T Build<T>(string name, Action<T> setup = null, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		T c = go.AddComponent<T>();
		Wire(c);
		if (setup != null) setup(c);
		go.SetActive(true);
		return c;
	}

	static readonly Type[] UiParts = { typeof(UIWidget), typeof(UITweener), typeof(UIPanel), typeof(UIGrid), typeof(UISlider), typeof(UIFont), typeof(TypewriterEffect), typeof(CameraController), typeof(TextOutline) };

	/// <summary>Fills the empty engine and UI references of c, or of a plain object c holds.</summary>
	public static T Wire<T>(T target, Component c = null)
	{
		c = c ?? target as Component;
		for (Type t = target.GetType(); t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
				Type ft = f.FieldType;
				if (!typeof(UnityEngine.Object).IsAssignableFrom(ft) || (UnityEngine.Object)f.GetValue(target) != null) continue;
				if (ft == typeof(GameObject)) f.SetValue(target, Child(c, f.Name));
				else if (ft == typeof(Transform)) f.SetValue(target, Child(c, f.Name).transform);
				else if (typeof(Component).IsAssignableFrom(ft) && (ft.Namespace ?? "").StartsWith("UnityEngine") || Array.Exists(UiParts, u => u.IsAssignableFrom(ft)))
				{
					GameObject child = Child(c, f.Name);
					if (ft == typeof(TypewriterEffect)) child.AddComponent<UILabel>();
					f.SetValue(target, child.AddComponent(ft));
				}
			}
		return target;
	}

	public static GameObject Child(Component c, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(c.transform, false);
		return go;
	}
}
