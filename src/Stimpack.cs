using UnityEngine;

/// <summary>
/// Add this class to an item that gives back the player HealthToGive in the inspector
/// </summary>
public class Stimpack : MonoBehaviour, IPlayerRespawnListener
{
	/// the amount of health to give to the player
	public int HealthToGive;
	/// an effect to instantiate when the stimpack is collected
	public GameObject Effect;

	/// <summary>
	/// When the player enters the stimpack's trigger, we first check if we're dealing with the player (and not something else)
	/// if it is the player, we give it some health. If not, we do nothing.
	/// </summary>
	/// <param name="collider">Collider.</param>
	public void OnTriggerEnter2D(Collider2D collider)
	{
		// if the object colliding with our stimpack is not the player, we do nothing and exit
		CharacterBehavior character = collider.gameObject.GetComponent<CharacterBehavior>();
		// Any object carrying CharacterBehavior is healed, not only the one tagged Player.
		if (character==null)	{ return; }

		// we increase the player's health by HealthToGive
		character.GiveHealth(HealthToGive,this.gameObject);
		
		// we instantiate our effect and disable our stimpack
		Instantiate (Effect, transform.position, transform.rotation);	
		
		// Deactivation stops further triggers, so health is given once until the respawn listener
		// turns the pack back on.
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// When the player respawns, we make sure the stimpack shows up again
	/// </summary>
	/// <param name="checkpoint"></param>
	/// <param name="player"></param>
	public void onPlayerRespawnInThisCheckpoint (CheckPoint checkpoint, CharacterBehavior player)
	{		
		this.gameObject.SetActive (true);
	}
}
