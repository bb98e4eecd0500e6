using UnityEngine;

/// <summary>
/// Puts the particle system's renderer on the VisibleParticles sorting layer
/// </summary>
public class VisibleParticle : MonoBehaviour
{
	/// <summary>
	/// Needs a ParticleSystem and Renderer on this object, and a sorting layer named
	/// "VisibleParticles" in the project.
	/// </summary>
	void Start()
	{
		GetComponent<Renderer>().sortingLayerName = "VisibleParticles";
	}
}
