// Test helper: resets the engine stand-in and the game's static state, and builds the objects that
// the game's scenes hold (as their inspectors would set them).
using System;
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;

static class World
{
	public static void Reset()
	{
		EngineHost.Reset();
		CrossPlatformInputManager.Reset();
		// Statics keep their values for the whole run, as in the game: start each test fresh.
		typeof(VariableStatic).TypeInitializer.Invoke(null, null);
	}

	public static T Make<T>(string name, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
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
		go.SetActive(false);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		go.AddComponent<CorgiController>();
		go.AddComponent<PlayerAvatar>();
		PlayerBuff buff = go.AddComponent<PlayerBuff>();
		foreach (string name in new[] { "Burn", "Freeze", "Stun" })
		{
			var effect = new GameObject(name);
			effect.transform.SetParent(go.transform, false);
			effect.SetActive(false);
			buff.buffEffect.Add(new PlayerBuff.BuffEffect { buffname = name, buffEffect = effect });
		}
		CharacterBehavior cb = go.AddComponent<CharacterBehavior>();
		cb.playerName = "Hero";
		cb.mainStat.hp = 50; cb.mainStat.mp = 25; cb.mainStat.at = 5; cb.mainStat.df = 5; cb.mainStat.mg = 5;
		go.SetActive(true);
		return cb;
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
	}

	/// <summary>Builds an object inactive, lets the caller set its fields, then activates it.</summary>
	public static T Build<T>(string name, Action<T> setup) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		T c = go.AddComponent<T>();
		setup(c);
		go.SetActive(true);
		return c;
	}
}
