// The start: does the engine's part for the game's first scene (the splash, a GameObject with
// ControlSplash and its TweenAlpha), steps frames until the game asks for the next scene, and
// prints what happened.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	static int Main()
	{
		EngineHost.Reset();
		SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene loaded: " + scene.name);

		var splash = new GameObject("Splash");
		splash.AddComponent<UISprite>().alpha = 0f;
		TweenAlpha fade = splash.AddComponent<TweenAlpha>();
		fade.from = 0f;
		fade.to = 1f;
		splash.AddComponent<ControlSplash>().splashAlpha = fade;
		Console.WriteLine("splash scene built: ControlSplash with its TweenAlpha");

		bool loaded = EngineHost.StepUntil(() => SceneManager.GetActiveScene().name != "", 60 * 50);
		Console.WriteLine("after " + Time.time.ToString("0.00") + " s the game asked for: " + string.Join(", ", SceneManager.Requests));
		return loaded ? 0 : 1;
	}
}
