/*
 * Holds an enemy's effect prefabs, spawn points and sound clips. Its methods spawn a named effect
 * through EffectManager, instantiate either prefab at its own point, or play either clip at the
 * enemy's position using the shared sound-effect volume.
 */
using UnityEngine;

public class EffectEnemy : MonoBehaviour
{

	public GameObject effect1;
	public GameObject effect2;

	public AudioClip soundEnemy;
	public AudioClip soundEnemy2;

	public string effectName;
	
	public Transform effectPos;
	public Transform effectPos1;
	public Transform effectPos2;
	
	public void SpawnEffectEnemy ()
	{
		EffectManager.Instance.PlayingEffect (effectName, effectPos.position);
	}
	
	public void InstantiateEffect1 ()
	{
		Instantiate (effect1, effectPos1.transform.position, Quaternion.identity);
	}
	
	public void InstantiateEffect2 ()
	{
		Instantiate (effect2, effectPos2.transform.position, Quaternion.identity);
	}
	
	public void PlaySound ()
	{
		AudioSource.PlayClipAtPoint (soundEnemy, transform.position, SoundManagerA.Instance.sfxVolume);
	}
	
	public void PlaySound2 ()
	{
		AudioSource.PlayClipAtPoint (soundEnemy2, transform.position, SoundManagerA.Instance.sfxVolume);
	}

}
