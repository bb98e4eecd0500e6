using UnityEngine;

/// <summary>
/// Add this class to an object and it'll change the current character's weapon to the one specified in the inspector
/// </summary>
public class WeaponUpgrade : MonoBehaviour, IPlayerRespawnListener
{
	/// the effect to instantiate when the player gets the upgrade
	public GameObject Effect;
	/// the weapon to switch the current character to when its picked up
	public Weapon WeaponToGive;

	/// <summary>
	/// When a character enters the upgrade, we change its current weapon 
	/// </summary>
	/// <param name="collider">Other.</param>
	public void OnTriggerEnter2D(Collider2D collider)
	{
		// if what's colliding with the upgrade ain't a character, we do nothing and exit
		if (collider.GetComponent<CharacterBehavior>()==null) { return; }
		// The collider must also carry CharacterShoot. The effect is spawned before the weapon
		// changes.
		Instantiate (Effect, transform.position, transform.rotation);	
		// we change the player's weapon to the one specified in the inspector
		collider.GetComponent<CharacterShoot>().ChangeWeapon(WeaponToGive);

		// Deactivated so it is picked up once until the player respawns.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// When the player respawns, we make sure the upgrade shows up again
	/// </summary>
	/// <param name="checkpoint"></param>
	/// <param name="player"></param>
	public void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player)
	{
		this.gameObject.SetActive (true);
	}
}
