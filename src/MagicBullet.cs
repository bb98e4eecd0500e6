/*
 * A spell projectile that moves itself each frame in Update: straight ahead, homing on targetLock,
 * or flying back to the player or to ownAttack. It applies damage, knockback, buffs and special
 * effects through the Projectile collision callbacks, and removes itself through
 * DestroyProjectile. Start reads the inspector flags and uses Invoke to schedule collider growth,
 * collider enabling and the return flight; those invoked methods change the collider or set the
 * mode flags that Update reads. LateUpdate records a velocity that the player knockback uses.
 * Another attack can destroy the bullet through TakeDamage, and CheckElement decides whether it
 * does.
 */
using UnityEngine;

public class MagicBullet : Projectile, CanTakeDamage
{
	/// <summary>
	/// Set from code, not in the inspector. DestroyProjectile copies it to a HolyBomb child, and
	/// the LightRay and DarkDrain returns heal a share of it.
	/// </summary>
	[HideInInspector] public int Damage;
	public GameObject ownAttack;
	public GameObject DestroyedEffect;
	/// <summary>
	/// Seconds left before Update destroys the bullet. ReturnToPlayer and ReturnToEnemy add 99, and
	/// FireWall and pass-through hits subtract one per hit.
	/// </summary>
	public float TimeToLive;
	/// <summary>
	/// Sets the travel direction, which effect stays visible, the sign of the collider offset and
	/// the sign of the enemy knockback.
	/// </summary>
	public bool isRight;
	public bool invertObject;
	public bool invertRotate;
	public string magicType;
	public bool hitPlatform;
	/// <summary>
	/// canThrough lets the bullet survive enemy hits and ignore TakeDamage. isTrap keeps it alive
	/// on contact with undamageable colliders. hitPlatform still ends a canThrough bullet on a
	/// Platform.
	/// </summary>
	public bool canThrough;
	public bool isTrap;
	public bool noDestroyEffect;
	public bool spawnHitEffect;

	public string buffName;
	public float buffDuration;
	public int percent;
	/// <summary>
	/// Percent chance of enemy knockback. For example, 30 pushes when Random.Range(0, 101) rolls 0
	/// to 29.
	/// </summary>
	public float percentForce;
	public float forceX;
	public float forceY;
	public float forceTimer;

	/// <summary>
	/// moveAutotrack flies straight until TrackCollider sets targetLock and clears this flag.
	/// tracking re-aims at the target every frame. autoTrack aims once.
	/// </summary>
	public bool moveAutotrack;
	public bool tracking;
	public bool autoTrack;
	public GameObject targetLock;

	/// <summary>
	/// A positive scaleRadius starts the circle collider at radius zero, so nothing is hit until
	/// ReSizeCollider runs after delayScale.
	/// </summary>
	public float scaleRadius;
	public float delayScale;
	public bool resizeToZero;


	/// <summary>
	/// Number of grow and shrink pulses of the circle collider. Zero means a single growth with no
	/// shrink.
	/// </summary>
	public int numberHit;
	public float timeBetween;

	public Vector2 scaleBox;
	public float delayScaleBox;

	public PullObject magicPull;
	public PullObjectPlayer magicPullPlayer;
	bool checkRotate;

	public GameObject effectL;
	public GameObject effectR;

	public bool returnToPlayer;
	public bool returnToEnemy;
	public bool returnWhenHit;
	public float timeToReturn;
	public float destroyDistance;

	/// <summary>
	/// Set by ReturnToPlayer or ReturnToEnemy and read by Update to switch to the return flight.
	/// </summary>
	bool moveToPlayer;
	bool moveToEnemy;

	float _distance;
	GameObject player;

	public bool disableRepel;

	public string specialCode;

	//Hokuton
	public GameObject magicHandR;
	public GameObject magicHandCatchR;
	public GameObject magicHandL;
	public GameObject magicHandCatchL;
	/// <summary>
	/// The enemy caught by MagicHand. It stays parented to the bullet until the return reaches the
	/// player.
	/// </summary>
	GameObject enemyPull;

	//BlinkEffect
	public GameObject addOnEffect;

	//trigger delay collider
	public float timerTrigger;

	public bool invertCollider;

	public float rforceY;

	void Start()
	{
		_rBody = GetComponent<Rigidbody2D>();
		// Looked up once. A later return to the player needs this object to still exist.
		player = GameObject.FindGameObjectWithTag ("Player");

		// With numberHit zero the collider grows once. Otherwise it regrows every timeBetween, and
		// each growth schedules its own shrink.
		if (scaleRadius > 0 && numberHit == 0) {
			gameObject.GetComponent<CircleCollider2D> ().radius = 0;
			Invoke ("ReSizeCollider",delayScale);
		} else if(scaleRadius > 0 && numberHit > 0){
			gameObject.GetComponent<CircleCollider2D> ().radius = 0;
			InvokeRepeating ("ReSizeCollider",delayScale,timeBetween);
		}

		if (delayScaleBox > 0) {
			Invoke ("ReSizeColliderBox",delayScaleBox);
		}

		if (invertRotate) {
			if (isRight) {
				gameObject.GetComponent<Transform> ().eulerAngles = new Vector3 (0, -90, 0);
			} else {
				gameObject.GetComponent<Transform> ().eulerAngles = new Vector3 (0, 90, 0);
			}
		}

		// Runs only when both effects are assigned. With invertCollider, the x offset is forced
		// positive when facing right and negative when facing left, so -0.5 becomes 0.5 when
		// isRight.
		if (effectL && effectR) {
			if (isRight) {
				effectL.SetActive (false);
				if (invertCollider){
					if (GetComponent<CircleCollider2D>() != null){
						GetComponent<CircleCollider2D>().offset = new Vector2 (Mathf.Abs(GetComponent<CircleCollider2D>().offset.x), GetComponent<CircleCollider2D>().offset.y);
					} else if (GetComponent<BoxCollider2D>() != null){
						GetComponent<BoxCollider2D>().offset = new Vector2 (Mathf.Abs(GetComponent<BoxCollider2D>().offset.x), GetComponent<BoxCollider2D>().offset.y);
					}
				}
			} else {
				effectR.SetActive (false);
				if (invertCollider){
					if (GetComponent<CircleCollider2D>() != null){
						GetComponent<CircleCollider2D>().offset = new Vector2 (-Mathf.Abs(GetComponent<CircleCollider2D>().offset.x), GetComponent<CircleCollider2D>().offset.y);
					} else if (GetComponent<BoxCollider2D>() != null){
						GetComponent<BoxCollider2D>().offset = new Vector2 (-Mathf.Abs(GetComponent<BoxCollider2D>().offset.x), GetComponent<BoxCollider2D>().offset.y);
					}
				}
			}
		}

		// With returnWhenHit, the first enemy hit starts the return instead of this timer.
		if (returnToPlayer && !returnWhenHit) {
			Invoke ("ReturnToPlayer", timeToReturn);
		}

		if (returnToEnemy && !returnWhenHit) {
			Invoke ("ReturnToEnemy", timeToReturn);
		}

		if (rforceY > 0) {
			_rBody.AddForce(new Vector2(0f,rforceY));
		}

		if (timerTrigger > 0) {
			Invoke ("TimerTriggerOpen", timerTrigger);
		}
	}

	public void TimerTriggerOpen(){
		if (GetComponent<CircleCollider2D>() != null){
			GetComponent<CircleCollider2D> ().enabled = true;
		} else if (GetComponent<BoxCollider2D>() != null){
			GetComponent<BoxCollider2D> ().enabled = true;
		}
	}

	/// <summary>
	/// Called when another attack hits this bullet. canThrough bullets ignore it; otherwise
	/// CheckElement decides whether the bullet is destroyed.
	/// </summary>
	public void TakeDamage(int damage, GameObject instigator,  string _magicType, string abnormal, int percent, float duration, string hitEffect, GameObject ownAttack)
	{
		if (canThrough) {
			return;
		}

		if (CheckElement (_magicType)) {
			DestroyProjectile ();
		}
	}

	void ReturnToPlayer(){
		moveToPlayer = true;
		TimeToLive += 99;
	}

	void ReturnToEnemy(){
		moveToEnemy = true;
		TimeToLive += 99;
	}

    public void Update()
    {        
		if ((TimeToLive -= Time.deltaTime) <= 0)
		{
			DestroyProjectile ();
			return;
		}

		// Tracking modes take precedence over the return flight and over straight movement.
		if (!tracking && !autoTrack) {
			if (moveToPlayer) {
				_distance = Vector2.Distance ((Vector2)transform.position, (Vector2)player.transform.position);

				// Closes in at Speed units per second. Once the 2D distance is within
				// destroyDistance, it applies the special effect and destroys itself.
				if (_distance > destroyDistance) {
					transform.position = Vector3.MoveTowards (transform.position, player.transform.position, Time.deltaTime * Speed);
				} else {

					// Frees the caught enemy, re-enables its movement, sets icewallFix for one
					// second, and passes the buff fields to it with zero damage.
					if (specialCode == "MagicHand"){
						if (enemyPull) {
							enemyPull.transform.parent = null;
							enemyPull.GetComponent<CorgiController> ().enabled = true;
							enemyPull.GetComponent<AIMovement> ().enabled = true;
							enemyPull.GetComponent<CorgiController>().icewallFix = true;
							enemyPull.GetComponent<CorgiController>().CountTurnOffIceFix(1f);

							enemyPull.GetComponent<EnemyStatus> ().TakeDamage (0, gameObject, magicType, buffName, percent, buffDuration, string.Empty, ownAttack);
						}
					}
			
					if (specialCode == "LightRay"){
						// Heals 15% of Damage, rounded down. Damage 47 gives 7 HP.
						int heal = Mathf.FloorToInt(Damage * 0.15f);

						Instantiate (addOnEffect, GameObject.FindGameObjectWithTag ("Player").GetComponent<Transform> ().position, transform.rotation);
						TextDamage.Instance.SpawnText ("Heal", heal.ToString (), GameObject.FindGameObjectWithTag ("Player").GetComponent<Transform> ().position);

						GameObject.FindGameObjectWithTag ("Player").GetComponent<CharacterBehavior> ().Healing (heal);
					}

					if (specialCode == "DarkDrain"){
						// Restores 5% of Damage as MP. Damage 47 gives 2.
						int drain = Mathf.FloorToInt(Damage * 0.05f);

						Instantiate (addOnEffect, GameObject.FindGameObjectWithTag ("Player").GetComponent<Transform> ().position, transform.rotation);
						TextDamage.Instance.SpawnText ("Heal-MP", drain.ToString (), GameObject.FindGameObjectWithTag ("Player").GetComponent<Transform> ().position);

						GameObject.FindGameObjectWithTag ("Player").GetComponent<CharacterBehavior> ().HealingMP (drain);
					}

					DestroyProjectile ();
				}
			} else if (moveToEnemy) {
				// Homes on ownAttack, which must still exist while the return is under way.
				_distance = Vector2.Distance ((Vector2)transform.position, (Vector2)ownAttack.transform.position);

				if (_distance > destroyDistance) {
					transform.position = Vector3.MoveTowards (transform.position, ownAttack.transform.position, Time.deltaTime * Speed);
				} else {
					DestroyProjectile ();
				}
			} else {

				// A Speed of zero leaves the bullet in place.
				if (Speed > 0) {
					if (isRight) {
						transform.Translate (Vector3.right * Time.deltaTime * Speed, Space.World);

						if (invertObject) {
							GetComponentInChildren<Transform> ().localScale = new Vector3 (-GetComponentInChildren<Transform> ().localScale.x, GetComponentInChildren<Transform> ().localScale.y, GetComponentInChildren<Transform> ().localScale.z);
						}
					} else {
						transform.Translate (Vector3.left * Time.deltaTime * Speed, Space.World);
					}
				}
			}
		} else {
			// LookAt points local z at the target, and the -90 degree turn about Y brings local x
			// onto that line, so the translate along x follows the target every frame.
			if (targetLock != null && tracking){
				transform.LookAt (targetLock.transform.position);
				transform.Rotate (new Vector3 (0, -90, 0), Space.Self);
				transform.Translate (new Vector3 (Speed * Time.deltaTime, 0, 0));
			} else if (targetLock != null && autoTrack && !moveAutotrack) {
				
				// Aims only once, then keeps flying along that heading.
				if(!checkRotate){
					var lookPos = targetLock.transform.position - transform.position;
					transform.rotation = Quaternion.LookRotation(lookPos);
					checkRotate = true;
				}

				transform.Translate (Vector3.forward * Time.deltaTime * Speed);
			} else if (moveAutotrack){
				if (Speed > 0) {
					if (isRight) {
						transform.Translate (Vector3.right * Time.deltaTime * Speed, Space.World);

						if (invertObject) {
							GetComponentInChildren<Transform> ().localScale = new Vector3 (-GetComponentInChildren<Transform> ().localScale.x, GetComponentInChildren<Transform> ().localScale.y, GetComponentInChildren<Transform> ().localScale.z);
						}
					} else {
						transform.Translate (Vector3.left * Time.deltaTime * Speed, Space.World);
					}
				}
			}
		}

    }

	Vector2 _lastPosition;
	Vector2 _velocity;
	Rigidbody2D _rBody;

	public void LateUpdate()
	{		
		// Previous position minus current, so it points against the motion. Moving right 0.1 in
		// 0.02 s gives x = -5.
		_velocity = (_lastPosition - (Vector2)transform.position) / Time.deltaTime;
		_lastPosition = (Vector2)transform.position;
	}

    /// <summary>
    /// Handles contact with colliders that cannot take damage. A plain bullet dies. A canThrough or
    /// trap bullet survives, except that a non-trap canThrough bullet with hitPlatform dies on a
    /// Platform.
    /// </summary>
    protected override void OnCollideOther(Collider2D collider)
    {

		if (!canThrough && !isTrap) {
			DestroyProjectile ();
		}

		else if (hitPlatform) {
			if (collider.gameObject.tag == "Platform" && !isTrap) {
				DestroyProjectile ();
			}
		}
    }

    protected override void OnCollideTakeDamage(Collider2D collider, CanTakeDamage takeDamage)
    {
		// An ice wall takes one point of damage and ends the bullet even when it is canThrough.
		if (collider.gameObject.tag == "IceWall") {
			takeDamage.TakeDamage (1, gameObject, magicType, buffName, percent, buffDuration, string.Empty, ownAttack);
			DestroyProjectile ();
		} else if (collider.gameObject.tag == "Enemy") {
			// Grabs the enemy instead of damaging it. The hand visuals swap, the enemy is parented
			// at the bullet's origin with its movement off, and the collider turns off after 0.1
			// s. The return skips all later steps.
			if(specialCode == "MagicHand"){
				ReturnToPlayer();

				if (isRight) {
					magicHandR.SetActive (false);
					magicHandCatchR.SetActive (true);
				} else {
					magicHandL.SetActive (false);
					magicHandCatchL.SetActive (true);
				}

				enemyPull = collider.gameObject;
				enemyPull.GetComponent<CorgiController> ().enabled = false;
				enemyPull.GetComponent<AIMovement> ().enabled = false;
				enemyPull.transform.parent = transform;
				enemyPull.transform.localPosition = Vector3.zero;

				Invoke ("DisableCollider", 0.1f);
				return;
			}
			
			if (specialCode == "FireWall"){
				// Each enemy hit costs a FireWall one second of lifetime.
				TimeToLive--;
			}

			takeDamage.TakeDamage( Damage, gameObject, magicType, buffName, percent, buffDuration, string.Empty, ownAttack);

			if (percentForce > 0 && percentForce - UnityEngine.Random.Range (0, 101) > 0) {

				CorgiController _controller;
				AIMovement enemyMove;

				_controller = collider.GetComponent<CorgiController> ();
				enemyMove = collider.GetComponent<AIMovement> ();

				// Enemies marked noPushBack take no push. forceTimer is handed to CountTurnOff.
				if(!enemyMove.noPushBack){
					enemyMove.takeAttack = true;
					enemyMove.disableMove = true;

					if (isRight) {
						_controller.SetForce (new Vector2 (forceX, forceY));
					} else {
						_controller.SetForce (new Vector2 (-forceX, forceY));
					}

					enemyMove.CountTurnOff (forceTimer);
				}
			}
				
			if (returnWhenHit) {
				ReturnToPlayer ();
				if(resizeToZero){
					Invoke ("DisableCollider", 0.1f);
				}
			}


			// Moves the player to 0.5 above the bullet, with effects at both spots and icewallFix
			// set for one second.
			if (specialCode == "Blink"){
				SoundManagerA.Instance.PlayingSound ("Blink");
				Instantiate (addOnEffect, GameObject.FindGameObjectWithTag ("Player").GetComponent<Transform> ().position, transform.rotation);
				Instantiate (addOnEffect, transform.position, transform.rotation);

				GameObject.FindGameObjectWithTag ("Player").GetComponent<CorgiController> ().icewallFix = true;
				GameObject.FindGameObjectWithTag ("Player").GetComponent<CorgiController> ().CountTurnOffIceFix(1f);

				GameObject.FindGameObjectWithTag ("Player").GetComponent<CharacterBehavior> ().CallBlink (new Vector3(transform.position.x, transform.position.y+0.5f, transform.position.z), 0.3f);
			}

		} else if (collider.gameObject.tag == "Player") {
			
			// Each guard returns before the damage and before the destroy step at the end, so the
			// bullet keeps flying past an immune, dead, dashing or shadowMist player.
			CharacterBehavior player = collider.GetComponent<CharacterBehavior> ();

			if (player == null) {
				return;
			}

			if (player.BehaviorState.Immune) {
				return;
			}

			if(player.BehaviorState.IsDead){
				return;
			}

			if (player.BehaviorState.Dashing) {
				return;
			}

			if (PlayerBuff.Instance.shadowMist) {
				return;
			}

			if (player.immuneQuest) {
				return;
			}

			takeDamage.TakeDamage (Damage, gameObject, magicType, buffName, percent, buffDuration, string.Empty, ownAttack);

			CorgiController _controller;
			_controller = collider.GetComponent<CorgiController> ();

			// Combines the player's controller speed with the bullet's recorded velocity.
			Vector2 totalVelocity = _controller.Speed + _velocity;

			if (!player.BehaviorState.Diving && !player.BehaviorState.Casting && !player.BehaviorState.ActiveMagic && !player.immuneQuest) {
				if (!PlayerBuff.Instance.stoneBody) {					
					if (player._controller.State.IsGrounded) {
						// Grounded knockback. With totalVelocity (2, -1): x = -1 × clamp(14, 8,
						// 10) = -10 and y = |clamp(2, 3, 5)| = 3.
						_controller.SetForce (new Vector2 (-1 * Mathf.Sign (totalVelocity.x) * Mathf.Clamp (Mathf.Abs (totalVelocity.x) * 7, 8, 10), Mathf.Abs (Mathf.Sign (totalVelocity.y) * Mathf.Clamp (Mathf.Abs (totalVelocity.y) * 2, 3, 5))));
					} else {
						if (isRight) {
							// Airborne knockback: horizontal size is 4 times |x| clamped to 6..8,
							// pushed against the reversed velocity, so away from the shooter.
							_controller.SetForce (new Vector2 (-1 * Mathf.Sign (totalVelocity.x) * Mathf.Clamp (Mathf.Abs (totalVelocity.x) * 4, 6, 8), Mathf.Abs (Mathf.Sign (totalVelocity.y) * Mathf.Clamp (Mathf.Abs (totalVelocity.y) * 1, 2, 4))));
						} else {
							_controller.SetForce (new Vector2 (-1 * Mathf.Sign (totalVelocity.x) * Mathf.Clamp (Mathf.Abs (totalVelocity.x) * 4, 6, 8), Mathf.Abs (Mathf.Sign (totalVelocity.y) * Mathf.Clamp (Mathf.Abs (totalVelocity.y) * 1, 2, 4))));
						}
					}
				}
			}
		} else {
			// Damageable objects with any other tag take one point of damage.
			takeDamage.TakeDamage (1, gameObject, magicType, buffName, percent, buffDuration, string.Empty, ownAttack);
		}

		if (specialCode != string.Empty) {
			// Heals the first object tagged Enemy by 70% of Damage, rounded down, so 20 gives 14.
			if (specialCode == "DAttack") {
				if (GameObject.FindGameObjectWithTag ("Enemy").GetComponent<DarkKnightAction> () != null) {
					GameObject.FindGameObjectWithTag ("Enemy").GetComponent<DarkKnightAction> ().AbsorbHP (Mathf.FloorToInt (Damage * 0.7f));
				}

				if (GameObject.FindGameObjectWithTag ("Enemy").GetComponent<RovenAction> () != null) {
					GameObject.FindGameObjectWithTag ("Enemy").GetComponent<RovenAction> ().AbsorbHP (Mathf.FloorToInt (Damage * 0.7f));
				}
			}
		}
			
		// Pass-through projectiles stay alive but each hit spawns the destroy effect and costs one
		// second of lifetime. An ice wall has already destroyed the projectile above.
		if (!canThrough && collider.gameObject.tag != "IceWall") {
			DestroyProjectile ();
		} 

		if (canThrough && !hitPlatform && !noDestroyEffect && collider.gameObject.tag != "IceWall") {
			Instantiate (DestroyedEffect, transform.position, transform.rotation);
			TimeToLive--;
		}

		// Spawns an extra effect at the target's position, separate from the destroy effect.
		if (spawnHitEffect) {
			Instantiate (DestroyedEffect, collider.transform.position, Quaternion.identity);
		}
    }

	public void ReSizeCollider(){
		gameObject.GetComponent<CircleCollider2D> ().radius = scaleRadius;
		if(resizeToZero){
			Invoke ("DisableCollider", 0.1f);
		}
		// Schedules the shrink 0.1 s after each growth, so each pulse can hit only briefly.
		if (numberHit > 0) {
			Invoke ("ReSizeColliderToZero", 0.1f);
		}
	}

	public void ReSizeColliderBox(){
		GetComponent<BoxCollider2D> ().size = scaleBox;
		if(resizeToZero){
			Invoke ("DisableCollider", 0.1f);
		}
	}

	/// <summary>
	/// numberHit 3 gives three pulses. After the third shrink the collider is disabled, though the
	/// repeating growth calls still run.
	/// </summary>
	public void ReSizeColliderToZero(){
		gameObject.GetComponent<CircleCollider2D> ().radius = 0;
		if (numberHit > 0) {
			numberHit--;
			if (numberHit <= 0) {
				if (GetComponent<CircleCollider2D>() != null){
					GetComponent<CircleCollider2D> ().enabled = false;
				} else if (GetComponent<BoxCollider2D>() != null){
					GetComponent<BoxCollider2D> ().enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Turns off the circle collider if there is one, otherwise the box collider.
	/// </summary>
	public void DisableCollider(){
		
		if (GetComponent<CircleCollider2D>() != null){
			GetComponent<CircleCollider2D> ().enabled = false;
		} else {
			GetComponent<BoxCollider2D> ().enabled = false;
		}
	}

    private void DestroyProjectile()
    {
		// Unparents pulled objects first, so they are not destroyed along with this object.
		if (magicPull != null){
			magicPull.CancelParent ();
		}

		if (magicPullPlayer != null){
			magicPullPlayer.CancelParent ();
		}

		// Spawns addOnEffect, which must carry a MagicBullet, with this bullet's Damage and
		// magicType.
		if (specialCode == "HolyBomb") {
			GameObject holyBomb = (GameObject)Instantiate (addOnEffect, transform.position, Quaternion.identity); 
			holyBomb.GetComponent<MagicBullet> ().Damage = Damage;
			holyBomb.GetComponent<MagicBullet> ().magicType = magicType;
		}

		if (DestroyedEffect != null && !noDestroyEffect)
        {
            Instantiate(DestroyedEffect, transform.position, transform.rotation);
        }

        Destroy(gameObject);
    }

	/// <summary>
	/// Returns true when an attack of _element destroys this bullet. Each element spares exactly
	/// one type: Fire spares Water, Water spares Earth, Earth spares Wind, and Wind spares Earth.
	/// Any other element always destroys it.
	/// </summary>
	public bool CheckElement(string _element){
		if (_element == "Fire"){
			if (magicType == "Water"){
				return false;
			}

			return true;
		} 
		else if (_element == "Water") {
			if (magicType == "Earth"){
				return false;
			}
			return true;
		} 
		else if (_element == "Earth") {
			if (magicType == "Wind"){
				return false;
			}
			return true;
		} 
		else if (_element == "Wind") {
			if (magicType == "Earth"){
				return false;
			}
			return true;
		} 
		else
		{
			return true;
		}
	}
}
