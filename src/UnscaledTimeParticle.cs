/*
 * Advances the particle system by real time while the time scale is near zero.
 */
using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour
{
	void Update ()
	{
		if(Time.timeScale<0.01f)
		{
			GetComponent<ParticleSystem>().Simulate(Time.unscaledDeltaTime, true, false);
		}
	}
}
