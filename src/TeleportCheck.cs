/*
 * A probe projectile that clears canTeleport when it touches a Platform.
 */
using UnityEngine;

public class TeleportCheck : Projectile {

	public bool canTeleport;

	protected override void OnCollideOther (Collider2D col)
	{
		if(col.gameObject.tag == "Platform"){
			canTeleport = false;
		}
	}
}
