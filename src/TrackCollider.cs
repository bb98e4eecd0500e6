/*
 * Gives a MagicBullet its target. After waitingTime the trigger radius grows to radiusTrack. The
 * first Enemy inside, or Player when enemyTrack is set, becomes mb.targetLock, ends its straight
 * flight, and shrinks the radius back to zero.
 */
using UnityEngine;

public class TrackCollider : MonoBehaviour {

	public MagicBullet mb;
	public float waitingTime;
	public float radiusTrack;
	public bool enemyTrack;

	void Start(){
		Invoke ("SettingRaduis", waitingTime);
	}

	void SettingRaduis(){
		GetComponent<CircleCollider2D> ().radius = radiusTrack;
	}

	void OnTriggerEnter2D(Collider2D col){

		if (!enemyTrack) {
			if (col.gameObject.tag == "Enemy") {
				mb.targetLock = col.gameObject;
				mb.moveAutotrack = false;
				GetComponent<CircleCollider2D> ().radius = 0;
			}
		} else {
			if (col.gameObject.tag == "Player") {
				mb.targetLock = col.gameObject;
				mb.moveAutotrack = false;
				GetComponent<CircleCollider2D> ().radius = 0;
			}			
		}
	}
}
