/*
 * Declares the single TakeDamage method that objects taking hits implement.
 */
using UnityEngine;

public interface CanTakeDamage
{
	void TakeDamage(int damage,GameObject instigator, string typeMagic, string abnormal, int percent, float duration, string hitEffect, GameObject ownAttack);
}
