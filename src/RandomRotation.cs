using UnityEngine;

public class RandomRotation : MonoBehaviour {
   
	// Use this for initialization
	void Awake () {
        // The integer overload gives a whole number from -180 to 179.
        gameObject.GetComponent<ParticleSystem>().startRotation = Random.Range(-180, 180);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
