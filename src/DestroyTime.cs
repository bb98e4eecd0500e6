/*
 * Destroys its object destroyTime seconds after Start and, if one is set, spawns destroyEffect 0.1
 * seconds before that. InstanlyDestroy does both at once.
 */
using UnityEngine;

public class DestroyTime : MonoBehaviour {
	
    public float destroyTime;
    public GameObject destroyEffect;

	// Use this for initialization
	void Start () {
        Destroy(gameObject, destroyTime);

        if (destroyEffect != null)
            Invoke("SpawnEffect", destroyTime - 0.1f);
	}

    void SpawnEffect() {
        Instantiate(destroyEffect, transform.position, Quaternion.identity);
    }

    public void InstanlyDestroy() {

        // Cancelling the timed spawn keeps the effect from appearing twice.
        CancelInvoke("SpawnEffect");

        if (destroyEffect != null) {
            Instantiate(destroyEffect, transform.position, Quaternion.identity);
        }

        Destroy(gameObject);
    }
}
