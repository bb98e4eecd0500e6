using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on the Freeze effect. StartHoldParticle plays the effect's particles from the start, then
/// pauses them after holdTime, so the ice stays in place for as long as the effect object lives.
/// </summary>
public class HoldParticle : MonoBehaviour {

	public float holdTime = 0.5f;

	ParticleSystem[] particles;

	public void StartHoldParticle()
	{
		particles = GetComponentsInChildren<ParticleSystem>(true);
		for(int i=0; i<particles.Length; i++)
		{
			particles[i].Clear();
			particles[i].Play();
		}
		StopCoroutine("HoldParticles");
		StartCoroutine("HoldParticles");
	}

	IEnumerator HoldParticles()
	{
		yield return new WaitForSeconds(holdTime);
		for(int i=0; i<particles.Length; i++)
		{
			particles[i].Pause();
		}
	}
}
