/*
 * From Start on, spawns effectSpawn every timeBetween seconds at a random point in a local cube of
 * half-size rangeBetween. A rangeBetween of 2 gives up to 2 local units on each axis.
 */
using UnityEngine;

public class RSMagicCircle : MonoBehaviour {

	public GameObject effectSpawn;
	public float timeBetween;
	public float rangeBetween;

	// Use this for initialization
	void Start () {
		InvokeRepeating ("SpawnRandom",0, timeBetween);
	}
	
	public void SpawnRandom(){

		Vector3 pos = new Vector3 (Random.Range (-1.0f, 1.0f), Random.Range (-1.0f, 1.0f), Random.Range (-1.0f, 1.0f));

		pos = transform.TransformPoint (pos * rangeBetween);

		Instantiate (effectSpawn,pos,Quaternion.identity);
	}	

	public void Destroy(){
		Destroy (gameObject);
	}
}
