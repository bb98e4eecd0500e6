using UnityEngine;

/// <summary>
/// Coins are pickable objects that award points to the player
/// </summary>
public class Coin : MonoBehaviour, IPlayerRespawnListener
{
	/// the amount of points to add to the player's score
	public int PointsToAdd = 10;	
	/// an effect instantiated when the coin is collected
	public GameObject Effect;

	/// <summary>
	/// When the player touches the coin, we add its points to the game manager's score
	/// </summary>
	/// <param name="collider">The collider that hit the coin.</param>
	public void OnTriggerEnter2D(Collider2D collider)
	{
		// if what's colliding with the coin ain't a characterBehavior, we do nothing and exit
		if (collider.GetComponent<CharacterBehavior>()==null) { return; }

		// Only objects with CharacterBehavior collect. Deactivating the coin stops further
		// triggers, so points are added once until respawn re-enables it.
		GameManager.Instance.AddPoints(PointsToAdd);
		Instantiate (Effect, transform.position, transform.rotation);					
		this.gameObject.SetActive (false);

	}

	/// <summary>
	/// When the player respawns, we make sure the coin shows up again
	/// </summary>
	/// <param name="checkpoint"></param>
	/// <param name="player"></param>
	public void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player)
	{
		this.gameObject.SetActive (true);
	}
}
