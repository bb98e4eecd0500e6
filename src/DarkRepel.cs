/*
 * Creates a timed zone that turns enemy magic back, then destroys itself with an effect after
 * liveTime. A layer 26 bullet that can't pass through and isn't repel-proof switches to layer 16,
 * flips direction, and retargets its own owner if it was tracking.
 */
using UnityEngine;

public class DarkRepel : MonoBehaviour {
	public float liveTime;
	public GameObject destroyEffect;

	void Start () {
		Invoke("DestroyObject",liveTime);
	}

	void OnTriggerEnter2D(Collider2D col){
		if(col.gameObject.layer == 26){
			MagicBullet _m = col.gameObject.GetComponent<MagicBullet>();
			if(_m.canThrough)
				return;
			
			if(!_m.disableRepel){
				EffectManager.Instance.PlayingEffect("Repel",transform.position);
				col.gameObject.layer = 16;
				// Damage doubles, for example 15 becomes 30, and the bullet then collides only
				// with layer 13.
				_m.Damage = _m.Damage*2;
				_m.CollisionMask = 1<<13;
				if(_m.isRight){
					_m.isRight = false;
				}else{
					_m.isRight = true;
				}
				col.gameObject.transform.position = transform.position;
				if(_m.autoTrack || _m.tracking){
					_m.targetLock = _m.ownAttack;
					_m.tracking = true;
					_m.autoTrack = false;
				}
			}
		}
	}

	public void DestroyObject(){
		Instantiate(destroyEffect,transform.position,Quaternion.identity); //effect destroy
		Destroy(this.gameObject);
	}
}
