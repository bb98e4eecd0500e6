// Small working replacement for the Corgi Engine's managers (outside code, written from how src calls
// them): GameManager keeps CanMove, Paused and the player; LevelManager.GotoLevel loads a scene;
// GUIManager, SoundManager and CorgiTools keep what is set. Raycasts go to Physics2D.
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : PersistentSingleton<GameManager>
{
	public bool CanMove = true;
	public bool Paused { get; private set; }
	public CharacterBehavior Player { get; set; }
	public int Points;
	float savedTimeScale = 1f;

	public void AddPoints(int pointsToAdd) { Points += pointsToAdd; }
	public void SetTimeScale(float newTimeScale)
	{
		savedTimeScale = Time.timeScale;
		Time.timeScale = newTimeScale;
	}
	public void ResetTimeScale() { Time.timeScale = savedTimeScale; }

	/// <summary>Toggles the pause: time stops while paused and comes back after.</summary>
	public void Pause()
	{
		if (!Paused)
		{
			savedTimeScale = Time.timeScale;
			Time.timeScale = 0f;
			Paused = true;
		}
		else
		{
			Time.timeScale = savedTimeScale;
			Paused = false;
		}
	}
}

public class LevelManager : PersistentSingleton<LevelManager>
{
	public void GotoLevel(string levelName) { SceneManager.LoadScene(levelName); }
}

public class GUIManager : PersistentSingleton<GUIManager>
{
	public bool timeSplash;
	public void SetTimeSplash(bool state) { timeSplash = state; }
}

public class SoundManager : PersistentSingleton<SoundManager>
{
	public bool MusicOn = true, SfxOn = true;
	public AudioSource backgroundMusic;

	/// <summary>Stops the music playing and plays the new one.</summary>
	public void PlayBackgroundMusic(AudioSource musicAudioSource)
	{
		if (backgroundMusic != null) backgroundMusic.Stop();
		backgroundMusic = musicAudioSource;
		if (MusicOn) backgroundMusic.Play();
	}
}

public static class CorgiTools
{
	public static void DebugLogTime(object message) { }
	public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, int mask, bool debug, Color color)
	{
		return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
	}
	public static void UpdateAnimatorBool(Animator animator, string parameterName, bool value)
	{
		if (animator != null) animator.SetBool(parameterName, value);
	}
	public static void UpdateAnimatorInteger(Animator animator, string parameterName, int value)
	{
		if (animator != null) animator.SetInteger(parameterName, value);
	}
}
