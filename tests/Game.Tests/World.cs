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
