/*
 * Drives the start-up scenes: the splash fades and then asks for the title, and the loading scene
 * takes its target and options from VariableStatic.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	public StartTests() { World.Reset(); }

	[Fact]
	public void SplashAsksForTheTitleAfterItsDelays()
	{
		TweenAlpha fade = World.Make<UISprite>("Splash").gameObject.AddComponent<TweenAlpha>();
		fade.gameObject.AddComponent<ControlSplash>().splashAlpha = fade;

		// The two runs bound the splash delay: nothing is requested by 3.9, and the title is
		// requested by 4.2 in total.
		EngineHost.Run(3.9f);
		Assert.Empty(SceneManager.Requests);
		EngineHost.Run(0.3f);
		Assert.Equal(new[] { "TitleScene" }, SceneManager.Requests);
		EngineHost.Step(2);
		Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
		Assert.True(fade.gameObject == null);
	}

	[Fact]
	public void LoadingSceneLoadsNextWarpAndDropsKeptObjectsWhenAsked()
	{
		World.Sound();
		var kept = new GameObject("DataMagic");
		Object.DontDestroyOnLoad(kept);
		VariableStatic.nextWarp = "School";
		VariableStatic.nextBGM = string.Empty;
		VariableStatic.destroyAll = true;
		World.Make<LoadNextScene>("Loader");
		EngineHost.Step();
		// destroyAll makes the first frame drop objects kept across loads, and then the flag
		// clears itself.
		Assert.True(kept == null);
		Assert.False(VariableStatic.destroyAll);

		EngineHost.Run(1.1f);
		Assert.Equal(new[] { "School" }, SceneManager.Requests);
		// At 1.1 the load has been asked for but has not finished, since the active scene name is
		// still empty; by 3.2 in total it has landed.
		Assert.Equal("", SceneManager.GetActiveScene().name);
		EngineHost.Run(2.1f);
		Assert.Equal("School", Application.loadedLevelName);
	}
}
