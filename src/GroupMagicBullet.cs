/*
 * Emits a volley of MagicBullet projectiles from the effectSpawn prefab and copies its own damage,
 * owner, direction, type, buff and force settings onto each one. Start repeats one of two spawners
 * every timeBetween seconds. SpawnRandom scatters bullets in a cube around the emitter, and
 * SpawnPattern lays them in a line along the facing direction. The emitter is destroyed after
 * TimeToLive, or sooner when its ammo runs out unless dontDestroyAmmo is set.
 */
using UnityEngine;

public class GroupMagicBullet : MonoBehaviour {
	public int Damage; //Damage attack
	public GameObject ownAttack; //character who attack
	public float TimeToLive; //How long to exist
	public bool isRight; //what the direction
	public string magicType; //type attack
	public bool hitPlatform; //spawn t hit platform
	public bool canThrough; //can pass thtough

	//Group Magic
	public GameObject effectSpawn;
	public float rangeBetween;
	public float timeBetween;

	public string buffName;
	public float buffDuration; //buff duration
	public int percent;
	public float percentForce;
	public float forceX,forceY,forceTimer;

	public int maxAmmo;
	public Vector2 randomAmmo;
	public bool dontDestroyAmmo;


	//Pattern
	public bool pattern;
	public bool randomLockGround;
	public float randomX;
	public float patternX,multipleX;

	void Start () {
		if(!pattern){
			InvokeRepeating("SpawnRandom",0,timeBetween);
		}
		if(pattern){
			InvokeRepeating("SpawnPattern",0,timeBetween);
		}

		// Each spawned bullet gets the same TimeToLive, counted from its own spawn.
		Destroy(this.gameObject,TimeToLive);

		if(randomAmmo.x > 0){
			// A randomAmmo.x of zero or less keeps the inspector value. Otherwise the float range
			// includes its upper bound and the cast truncates, so (2,5) gives 2 to 5.
			maxAmmo = (int)Random.Range(randomAmmo.x,randomAmmo.y);
		}
	}

	public void SpawnRandom(){
		Vector3 randomPos = new Vector3(Random.Range(-1f,1f),Random.Range(-1f,1f),Random.Range(-1f,1f));
		// TransformPoint applies the emitter's position, rotation and scale, so a rangeBetween of
		// 2 on a unit-scale emitter spreads bullets up to 2 units per axis.
		randomPos = transform.TransformPoint(randomPos * rangeBetween);

		GameObject eff = (GameObject) Instantiate(effectSpawn,randomPos,transform.rotation);
		eff.GetComponent<MagicBullet>().Damage = this.Damage;

		eff.GetComponent<MagicBullet>().ownAttack = this.ownAttack;
		eff.GetComponent<MagicBullet>().TimeToLive = this.TimeToLive;
		eff.GetComponent<MagicBullet>().isRight = this.isRight;
		eff.GetComponent<MagicBullet>().magicType = this.magicType;
		eff.GetComponent<MagicBullet>().hitPlatform = this.hitPlatform;
		eff.GetComponent<MagicBullet>().canThrough = this.canThrough;

		eff.GetComponent<MagicBullet>().buffName = this.buffName;
		eff.GetComponent<MagicBullet>().buffDuration = this.buffDuration;
		eff.GetComponent<MagicBullet>().percent = this.percent;
		eff.GetComponent<MagicBullet>().percentForce = this.percentForce;
		eff.GetComponent<MagicBullet>().forceX = this.forceX;
		eff.GetComponent<MagicBullet>().forceY = this.forceY;
		eff.GetComponent<MagicBullet>().forceTimer = this.forceTimer;

		// The check runs after spawning, so a maxAmmo of 3 gives four bullets: the count goes 2,
		// 1, 0, and -1 stops the repeat.
		maxAmmo--;
		if(maxAmmo < 0){
			CancelInvoke("SpawnRandom");
			if(!dontDestroyAmmo){
				Destroy(this.gameObject);
			}
		}
	}

	public void SpawnPattern(){

		Vector3 pos;
		
		// Bullets go multipleX ahead on the facing side at the emitter's height; randomLockGround
		// adds an x jitter of up to randomX either way.
		if(randomLockGround){
			if(isRight){
				pos = new Vector3(transform.position.x + multipleX + Random.Range(-randomX,randomX),transform.position.y,transform.position.z);
			}else{
				pos = new Vector3(transform.position.x - multipleX + Random.Range(-randomX,randomX),transform.position.y,transform.position.z);
			}
		}else{
			if(isRight){
				pos = new Vector3(transform.position.x + multipleX,transform.position.y,transform.position.z);
			}else{
				pos = new Vector3(transform.position.x - multipleX,transform.position.y,transform.position.z);
			}
		}

		GameObject eff = (GameObject) Instantiate(effectSpawn,pos,Quaternion.identity);
		eff.GetComponent<MagicBullet>().Damage = this.Damage;

		eff.GetComponent<MagicBullet>().ownAttack = this.ownAttack;
		eff.GetComponent<MagicBullet>().TimeToLive = this.TimeToLive;
		eff.GetComponent<MagicBullet>().isRight = this.isRight;
		eff.GetComponent<MagicBullet>().magicType = this.magicType;
		eff.GetComponent<MagicBullet>().hitPlatform = this.hitPlatform;
		eff.GetComponent<MagicBullet>().canThrough = this.canThrough;
		
		eff.GetComponent<MagicBullet>().buffName = this.buffName;
		eff.GetComponent<MagicBullet>().buffDuration = this.buffDuration;
		eff.GetComponent<MagicBullet>().percent = this.percent;
		eff.GetComponent<MagicBullet>().percentForce = this.percentForce;
		eff.GetComponent<MagicBullet>().forceX = this.forceX;
		eff.GetComponent<MagicBullet>().forceY = this.forceY;
		eff.GetComponent<MagicBullet>().forceTimer = this.forceTimer;

		// Each bullet lands patternX further out: a multipleX of 0 and a patternX of 1.5 give
		// offsets 0, 1.5 and 3.
		multipleX += patternX;

		maxAmmo--;
		if(maxAmmo < 0){
			CancelInvoke("SpawnPattern");
			if(!dontDestroyAmmo){
				Destroy(this.gameObject);
			}
		}
	}
}
