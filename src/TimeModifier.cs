using UnityEngine;
using System.Collections;

/// <summary>
/// This class is used to slow down time. A slow mo orb :)
/// </summary>
public class TimeModifier : MonoBehaviour, IPlayerRespawnListener
{
	/// the time speed the time orb will set the game to
	public float TimeSpeed = 0.5f;
	/// the duration of the time speed modification
	public float Duration = 1f;
	/// the effect that gets instantiated when the orb gets picked
	public GameObject Effect;
	
	/// <summary>
	/// When the player enters the orb, we change the time speed and call a coroutine that will reset it later
	/// </summary>
	/// <param name="collider">Collider.</param>
	public void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.GetComponent<CharacterBehavior>()==null) { return; }
		// The coroutine runs on this object, so it is only hidden here by turning off the renderer
		// and collider. Deactivating it would stop the coroutine before the time scale is reset.
		// Requires a SpriteRenderer and CircleCollider2D.
		StartCoroutine(ChangeTime());
		Instantiate (Effect, transform.position, transform.rotation);

		this.gameObject.GetComponent<SpriteRenderer>().enabled=false;
		this.gameObject.GetComponent<CircleCollider2D>().enabled=false;
	}

	/// <summary>
	/// Sets time speed to the desired value, waits for the specified duration, resets the time scale.
	/// </summary>
	/// <returns>The time.</returns>
	private IEnumerator ChangeTime()
	{
		GameManager.Instance.SetTimeScale(TimeSpeed);
		GUIManager.Instance.SetTimeSplash (true);
		// WaitForSeconds counts scaled time. If the scale is TimeSpeed, Duration 1 × 0.5 = 0.5
		// scaled seconds lasts about 1 real second.
		yield return new WaitForSeconds(Duration*TimeSpeed);
		GameManager.Instance.ResetTimeScale();
		GUIManager.Instance.SetTimeSplash (false);
		this.gameObject.GetComponent<SpriteRenderer>().enabled=true;
		this.gameObject.GetComponent<CircleCollider2D>().enabled=true;
		// The orb is deactivated only after time is restored, and stays off until respawn.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// When the player respawns, we make sure the orb shows up again
	/// </summary>
	/// <param name="checkpoint"></param>
	/// <param name="character"></param>
	public void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior character)
	{
		this.gameObject.SetActive (true);
	}
}
