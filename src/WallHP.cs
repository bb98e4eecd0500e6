/*
 * A breakable wall. Every hit, whatever its damage, plays hit effects at the attacker, shows 1 and
 * removes one point of hpWall; at zero DestroyTime removes the wall, so hpWall 3 breaks on the
 * third hit.
 */
using UnityEngine;

public class WallHP : MonoBehaviour, CanTakeDamage {

	public int hpWall;

	public void TakeDamage(int heroAt, GameObject instigator, string typeMagic, string abnormal, int percent, float duration, string hitEffect, GameObject ownAttack){
		EffectManager.Instance.PlayingEffect ("HitEffect", instigator.transform.position);

		if (hitEffect != string.Empty) {
			EffectManager.Instance.PlayingEffect (hitEffect, instigator.transform.position);
		}
		
		hpWall--;
		TextDamage.Instance.SpawnText ("Damage","1",transform.position);

		if (hpWall <= 0) {
			GetComponent<DestroyTime> ().InstanlyDestroy ();
		}
	}
}
