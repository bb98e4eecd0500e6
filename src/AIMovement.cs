/*
 * Drives a 2D enemy's movement, player detection and ranged attacks through coroutines that each
 * run once per fixed update on a CorgiController, with EnemyStatus supplying status flags, stats
 * and attack settings. Nothing runs from Start alone: StartBehaviorCoroutine, reached through
 * EnableUpdate or EnableUpdateAll, builds fresh enumerators for the chosen EnemyNatural in
 * SetIEnumerator and starts them, and DisableUpdate or DisableUpdateAll stop them all. The
 * coroutines coordinate through shared fields rather than calls: target, _direction and _distance
 * come from raycasts, isAttack and IsDelayAttack gate attacks and walking, and takeAttack and
 * disableMove suspend movement. Patrol, detection and spawn-range coroutines hand over by stopping
 * each other and starting MoveToPlayer through the stored enumerator fields. Facing is held in the
 * sign of localScale.x, negative meaning facing right.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AIMovement : MonoBehaviour
{
	/// <summary>
	/// Selects which coroutines SetIEnumerator builds and StartBehaviorCoroutine starts; Boss has
	/// no branch in either, so a Boss starts none of them here, and Wild only watches with
	/// DetectPlayer until it sees the player.
	/// </summary>
	public enum EnemyNatural
	{
		Normally,
		Wild,
		MoveOnly,
		FreeMove,
		DontMove,
		Boss
	}

	[Header("Behavior")]
	[Space(10)]
	public EnemyNatural enemyNatural;
	public Transform limitMoveLeft;
	public Transform limitMoveRight;
	public GameObject target;
	public GameObject detectArea;
	public bool noPushBack = false;
	[HideInInspector]
	public Vector2 _direction = Vector2.right;
	/// <summary>
	/// Written by several coroutines: ray distance in DetectPlayer and MoveToPlayer,
	/// centre-to-centre distance in CheckAttack and FreeMovement, so Attack's Golem force reads
	/// whichever wrote last.
	/// </summary>
	private float _distance;
	[HideInInspector]
	public CorgiController _controller;
	[HideInInspector]
	public Animator _animator;
	
	/// <summary>
	/// -1 when facing right, 1 when facing left; FlipRight and FlipLeft multiply it into the
	/// absolute x scale.
	/// </summary>
	private int _facingModifier = 1;

	[Space(10)]
	[Header("Movement")]
	public float Speed = 3;
	public float ViewDistance = 10;
	public bool CharacterFacingRight = true;
	public float StopDistance = 1;

	[Space(10)]
	[Header("Normal Attack")]
	public float multipleAttack = 1f;
	public float delayAttack = 2;
	public float attackDistance = 1;
	public Transform spawnAttackEffect;
	public GameObject effectAttack;
	[HideInInspector]
	public bool isAttack = false;
	/// <summary>
	/// Patrol end positions copied once in Start, so moving the limit transforms afterwards does
	/// not change the route.
	/// </summary>
	private Vector3 saveLMF;
	private Vector3 saveLMR;
	/// <summary>
	/// false means patrolling toward the left limit, true toward the right one.
	/// </summary>
	private bool moveToEnd = false;

	private EnemyStatus stat;
	[HideInInspector]
	public bool takeAttack = false;
	/// <summary>
	/// Attack cooldown flag, set by CheckAttack and cleared when CountDelayAttack finishes or on
	/// disable.
	/// </summary>
	private bool IsDelayAttack = false;

	private float defStopDist;
	[HideInInspector]
	public float speedDefualt;
	[HideInInspector]
	public bool disableMove;

	public bool ignoreRayAttack = false;
	public bool isGolem = false;

	private bool isAbnormal = false;
	private float distanceSpawn;
	/// <summary>
	/// Position recorded in Start; CheckNormallyMove measures the patrol range from here.
	/// </summary>
	private Vector3 spawnPoint;

	private bool hit = false;
	private bool defNoPushBack;

	[HideInInspector]
	public GameObject bullet;

	/// <summary>
	/// Enumerators are kept in fields so coroutines can stop and start each other by reference; an
	/// iterator can't restart, so SetIEnumerator makes new ones before every start.
	/// </summary>
	private IEnumerator nMovement;
	private IEnumerator cNMove;
	private IEnumerator upAnimator;
	private IEnumerator cAttack;
	private IEnumerator dPlayer;
	private IEnumerator fMove;
	private IEnumerator cSwitch;
	private IEnumerator dmCheck;
	private IEnumerator moveToP;

	private void Awake()
	{
		_controller = GetComponent<CorgiController>();
		_animator = GetComponent<Animator>();
		stat = GetComponent<EnemyStatus>();
	}

	/// <summary>
	/// Only records state; no behaviour coroutine runs until StartBehaviorCoroutine is called.
	/// </summary>
	private void Start()
	{
		_direction = Vector2.right;

		// limitMoveLeft and limitMoveRight must be assigned for these two natures, since their
		// positions are read here. Random.Range with int arguments excludes the max, so randomEnd
		// is 0 or 1 and picks the first patrol end.
		if(enemyNatural == EnemyNatural.MoveOnly || enemyNatural == EnemyNatural.Normally)
		{
			saveLMF = limitMoveLeft.transform.position;
			saveLMR = limitMoveRight.transform.position;

			int randomEnd = Random.Range(0, 2);
			if(randomEnd == 0)
			{
				moveToEnd = false;
			}
			else
			{
				moveToEnd = true;
			}
		}
		
		// Read facing from current scale
		if(transform.localScale.x < 0f)
			CharacterFacingRight = true;
		else
			CharacterFacingRight = false;
		
		// Set Modifier : Facing left & right
		
		if(CharacterFacingRight)
			_facingModifier=-1;
		else
			_facingModifier=1;

		// Defaults captured after Inspector values load; TurnDefDist restores StopDistance and
		// EnableUpdate restores noPushBack from these.
		defStopDist = StopDistance;
		defNoPushBack = noPushBack;
		speedDefualt = Speed;

		// enable detect area
		if(enemyNatural == EnemyNatural.DontMove || enemyNatural == EnemyNatural.FreeMove)
		{
			// detectArea must be assigned for DontMove and FreeMove.
			detectArea.SetActive(true);
		}

		spawnPoint = transform.position;
	}

	/// <summary>
	/// Builds fresh enumerators only for the nature given; fields for other natures keep older
	/// instances. moveToP is created for Normally and Wild but started later by DetectPlayer or
	/// CheckNormallyMove, and CheckAttack only when the status has an attack animation.
	/// </summary>
	public void SetIEnumerator(EnemyNatural _natural)
	{
		if(_natural == EnemyNatural.MoveOnly)
		{
			nMovement = NormallyMovement();
			cNMove = CheckNormallyMove();
			upAnimator = UpdateAnimator();
			if(stat.attackAnimation)
			{
				cAttack = CheckAttack();
			}
		}
		else if(_natural == EnemyNatural.Normally)
		{
			nMovement = NormallyMovement();
			cNMove = CheckNormallyMove();
			upAnimator = UpdateAnimator();
			dPlayer = DetectPlayer();
			moveToP = MoveToPlayer();
			if(stat.attackAnimation)
			{
				cAttack = CheckAttack();
			}
		}
		else if(_natural == EnemyNatural.Wild)
		{
			nMovement = NormallyMovement();
			upAnimator = UpdateAnimator();
			dPlayer = DetectPlayer();
			moveToP = MoveToPlayer();
			if(stat.attackAnimation)
			{
				cAttack = CheckAttack();
			}
		}
		else if(_natural == EnemyNatural.FreeMove)
		{
			cSwitch = CheckSwitchDirection();
			fMove = FreeMovement();
			upAnimator = UpdateAnimator();
			if(stat.attackAnimation)
			{
				cAttack = CheckAttack();
			}
		}
		else if(_natural == EnemyNatural.DontMove)
		{
			cSwitch = CheckSwitchDirection();
			dmCheck = DontMoveCheck();
			upAnimator = UpdateAnimator();
			if(stat.attackAnimation)
			{
				cAttack = CheckAttack();
			}
		}
	}
	
	public void FlipRight()
	{
		// Copy the right facing state
		CharacterFacingRight = true;
		
		// Flip the modifier Left=1 Right=-1 on x Axis
		_facingModifier = -1;
		
		// Move Characters
		transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * _facingModifier, transform.localScale.y, transform.localScale.z);
	}
	
	public void FlipLeft()
	{
		// Copy the right facing state
		CharacterFacingRight = false;
		
		// Flip the modifier Left=1 Right=-1 on x Axis
		_facingModifier=1;
		
		// Move Characters
		transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * _facingModifier, transform.localScale.y, transform.localScale.z);
	}

	// update animation
	public IEnumerator UpdateAnimator()
	{
		// Each fixed step pushes the controller's absolute horizontal speed and isAttack to the
		// Animator, each only when EnemyStatus says that animation exists.
		while(true)
		{
			if(_animator != null)
			{
				// common parameters
				// Set the animation speed parameter.
				if(stat.moveAnimation)
				{
					_animator.SetFloat("Speed", Mathf.Abs(_controller.Speed.x));
				}
				
				if(stat.attackAnimation)
				{
					_animator.SetBool("Attack", isAttack);
				}			
			}
			yield return new WaitForFixedUpdate();
		}
	}

	public void ResetForce()
	{
		_controller.SetHorizontalForce(0);
		_controller.SetVerticalForce(0);
	}

	/// <summary>
	/// Bosses are skipped here and handled by EnableUpdateAll. Nothing restarts while gesture
	/// drawing is pending or while stunned, frozen or hexed. noPushBack goes back to false only if
	/// its Start-time default was false, undoing DisableUpdate.
	/// </summary>
	public void EnableUpdate()
	{
		if(stat.isBoss) return ;
		if(VariableStatic.waitDrawGesture || stat.stun || stat.freeze || stat.hex) return;
		StartBehaviorCoroutine(enemyNatural);
		// if active again
		if(!defNoPushBack)
		{
			noPushBack = false;
		}
	}
	
	public void DisableUpdate()
	{
		if(stat.isBoss) return ;
		// The Animator is switched back on in StartBehaviorCoroutine.
		_animator.enabled = false;
		_controller.SetForce(Vector2.zero);
		_controller.SetHorizontalForce(0);
		// can push when disable
		noPushBack = true;
		// StopAllCoroutines also ends a running CountDelayAttack, which would leave IsDelayAttack
		// stuck true and block CheckAttack after re-enabling, hence the reset next. Invokes from
		// CountTurnOff and CountTurnDefDist are not coroutines and still fire.
		StopAllCoroutines();
		IsDelayAttack = false;
	}

	/// <summary>
	/// Same as EnableUpdate but applies to bosses too and also calls the status's boss enable hook.
	/// </summary>
	public void EnableUpdateAll()
	{
		if(VariableStatic.waitDrawGesture || stat.stun || stat.freeze || stat.hex) return;
		StartBehaviorCoroutine(enemyNatural);
		// if active again
		if(!defNoPushBack)
		{
			noPushBack = false;
		}
		stat.EnableCodeBoss();
	}
	
	/// <summary>
	/// Counterpart of DisableUpdate for every enemy, bosses included, plus the status's boss
	/// disable hook.
	/// </summary>
	public void DisableUpdateAll()
	{
		_animator.enabled = false;
		_controller.SetForce(Vector2.zero);
		_controller.SetHorizontalForce(0);
		// can push when disable
		noPushBack = true;
		StopAllCoroutines();
		IsDelayAttack = false;
		stat.DisableCodeBoss();
	}

	/// <summary>
	/// Re-enables the Animator, rebuilds enumerators, then starts the set for this nature.
	/// Coroutines from an earlier call keep running unless a disable stopped them first.
	/// </summary>
	public void StartBehaviorCoroutine(EnemyNatural _natural)
	{
		_animator.enabled = true;
		SetIEnumerator(_natural);
		if(_natural == EnemyNatural.MoveOnly)
		{
			StartCoroutine(nMovement);
			StartCoroutine(cNMove);
			StartCoroutine(upAnimator);
			if(stat.attackAnimation)
			{
				StartCoroutine(cAttack);
			}
		}
		else if(_natural == EnemyNatural.Normally)
		{
			StartCoroutine(nMovement);
			StartCoroutine(cNMove);
			StartCoroutine(dPlayer);			
			StartCoroutine(upAnimator);
			if(stat.attackAnimation)
			{
				StartCoroutine(cAttack);
			}
		}
		else if(_natural == EnemyNatural.Wild)
		{
			StartCoroutine(dPlayer);			
			StartCoroutine(upAnimator);
			if(stat.attackAnimation)
			{
				StartCoroutine(cAttack);
			}
		}
		else if(_natural == EnemyNatural.FreeMove)
		{
			StartCoroutine(cSwitch);
			StartCoroutine(fMove);			
			StartCoroutine(upAnimator);
			if(stat.attackAnimation)
			{
				StartCoroutine(cAttack);
			}
		}
		else if(_natural == EnemyNatural.DontMove)
		{
			StartCoroutine(cSwitch);			
			StartCoroutine(upAnimator);
			StartCoroutine(dmCheck);
			if(stat.attackAnimation)
			{
				StartCoroutine(cAttack);
			}
		}
	}

	/// <summary>
	/// Mirrors stun, freeze and hex into disableMove, which pauses walking, and isAbnormal, which
	/// keeps TurnOfTakeAttack from clearing disableMove while a status lasts.
	/// </summary>
	public void CheckAbnormalState()
	{
		if(stat.stun || stat.freeze || stat.hex)
		{
			disableMove = true;
			isAbnormal = true;
		}
		else
		{
			disableMove = false;
			isAbnormal = false;
		}
	}

	public IEnumerator CheckNormallyMove()
	{
		while(true)
		{
			// stop patrolling when farther than 6 units from spawn point
			distanceSpawn = Vector2.Distance(transform.position, spawnPoint);
			// Example: spawn at x 0, enemy reaches x 6.3, so 6.3 > 6; Normally stops patrolling
			// and chases through MoveToPlayer, MoveOnly just stands. Both stop this check itself,
			// so patrol resumes only when the behaviour is restarted.
			if(distanceSpawn > 6)
			{
				if(enemyNatural == EnemyNatural.Normally)
				{
					_controller.SetHorizontalForce(0);
					StartCoroutine(moveToP);
					StopCoroutine(nMovement);
					StopCoroutine(cNMove);
				}
				else
				{
					_controller.SetHorizontalForce(0);
					StopCoroutine(nMovement);
					StopCoroutine(cNMove);
				}
			}
			else if(distanceSpawn <= 0 && distanceSpawn < -6)
			{
				if(enemyNatural == EnemyNatural.Normally)
				{
					_controller.SetHorizontalForce(0);
					StartCoroutine(moveToP);
					StopCoroutine(nMovement);
					StopCoroutine(cNMove);
				}
				else
				{
					_controller.SetHorizontalForce(0);
					StopCoroutine(nMovement);
					StopCoroutine(cNMove);
				}
			}
			yield return new WaitForFixedUpdate();
		}
	}
	
	// Movement --------------------------------------------------------------------------
	// Natural Normally Movement
	private IEnumerator NormallyMovement()
	{
		while(true)
		{
			// A takeAttack step sets no force at all, leaving the controller's current force;
			// disableMove alone halts the enemy.
			if(disableMove && !takeAttack)
			{
				_controller.SetHorizontalForce(0);
			}
			else if(!takeAttack)
			{
						if(!moveToEnd) // left
						{
							// While isAttack is true the enemy stands still but still turns at the
							// limits.
							if(!isAttack)
							{
								_controller.SetHorizontalForce(Vector2.left.x * Speed);
							}
							else
							{
								_controller.SetHorizontalForce(0);
							}
							// detect
							float distanceSquared = (transform.position - saveLMF).sqrMagnitude;
							if(distanceSquared < 0.25f)
							{
								moveToEnd = true;
							} 
							// Flip Character to match with direction
							transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
							CharacterFacingRight = false;
						}
						else
						{
							if(!isAttack)
							{
								_controller.SetHorizontalForce(Vector2.right.x * Speed);
							}
							else
							{
								_controller.SetHorizontalForce(0);
							}
							// detect
							float distanceSquared = (transform.position - saveLMR).sqrMagnitude;
							if(distanceSquared < 0.25f)
							{
								moveToEnd = false;
							}
							// Flip Character to match with direction
							transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
							CharacterFacingRight = true;
						}
			}
			yield return new WaitForFixedUpdate();
		}
	}

	// just check player but not move
	public IEnumerator DetectPlayer()
	{
		// Casts left then right from half the scale height above the pivot; when both hit, the
		// right hit wins because it writes last. Hits are ignored while the player's shadowMist is
		// on.
		while(true)
		{
			hit = false;
			// reset distance
			_distance = 0;
			// RayCast
			Vector2 raycastOrigin = new Vector2(transform.position.x, transform.position.y + transform.localScale.y / 2);
			// Shifting 1 by the layer index builds a mask with only the Player layer set.
			RaycastHit2D raycast = CorgiTools.CorgiRayCast(raycastOrigin, -Vector2.right, ViewDistance, (1 << LayerMask.NameToLayer("Player")),true, Color.gray);
			// If it has hit something...
			if (raycast && !PlayerBuff.Instance.shadowMist)
			{
				// detect object at left side
				target = raycast.collider.gameObject;
				hit = true;
				_direction = -Vector2.right;
				_distance = raycast.distance;
				FlipLeft();
				// Normally and Wild switch from watching to chasing: patrol stops, MoveToPlayer
				// starts and this coroutine stops itself. Other natures only turn and record
				// target.
				if(enemyNatural == EnemyNatural.Normally || enemyNatural == EnemyNatural.Wild)
				{
					StopCoroutine(nMovement);
					StartCoroutine(moveToP);
					StopCoroutine(dPlayer);
				}
			}
			
			raycastOrigin = new Vector2(transform.position.x, transform.position.y + transform.localScale.y / 2);
			raycast = CorgiTools.CorgiRayCast(raycastOrigin, Vector2.right, ViewDistance, (1 << LayerMask.NameToLayer("Player")), true, Color.gray);
			
			if (raycast && !PlayerBuff.Instance.shadowMist)
			{
				hit = true;
				// detect object at right side
				target = raycast.collider.gameObject;
				_direction = Vector2.right;
				_distance = raycast.distance;
				FlipRight();
				if(enemyNatural == EnemyNatural.Normally || enemyNatural == EnemyNatural.Wild)
				{
					StopCoroutine(nMovement);
					StartCoroutine(moveToP);
					StopCoroutine(dPlayer);
				}
			}
			yield return new WaitForFixedUpdate();
		}
	}

	private IEnumerator DontMoveCheck()
	{
		// Holds horizontal force at zero each step unless takeAttack is true, in which case force
		// is left untouched.
		while(true)
		{	
			if(disableMove && !takeAttack)
			{
				_controller.SetHorizontalForce(0);
			}
			else if(!takeAttack)
			{
				_controller.SetHorizontalForce(0);
			}

			yield return new WaitForFixedUpdate();
		}
	}

	// move to player
	public IEnumerator MoveToPlayer()
	{
		// Runs until stopped, repeating the two-way scan each step and walking only while the
		// player is seen farther than StopDistance. Example with StopDistance 1 and Speed 3: a hit
		// 3.2 to the right sets force 3; a hit at 0.8, or no hit, sets 0.
		while(true)
		{
			if(disableMove && !takeAttack)
			{
				// only ground
				if(_controller.State.IsGrounded)
				{
					_controller.SetHorizontalForce(0);
				}
			}
			else if(!takeAttack)
			{
				hit = false;
				// reset distance
				_distance = 0;
				// RayCast
				Vector2 raycastOrigin = new Vector2(transform.position.x, transform.position.y + transform.localScale.y / 2);
				RaycastHit2D raycast = CorgiTools.CorgiRayCast(raycastOrigin, -Vector2.right, ViewDistance, (1 << LayerMask.NameToLayer("Player")),true, Color.gray);
				// If it has hit something...
				if (raycast && !PlayerBuff.Instance.shadowMist)
				{
					// detect object at left side
					target = raycast.collider.gameObject;
					hit = true;
					_direction = -Vector2.right;
					_distance = raycast.distance;
					FlipLeft();
				}
				
				raycastOrigin = new Vector2(transform.position.x, transform.position.y + transform.localScale.y / 2);
				raycast = CorgiTools.CorgiRayCast(raycastOrigin, Vector2.right, ViewDistance, (1 << LayerMask.NameToLayer("Player")), true, Color.gray);
				
				if (raycast && !PlayerBuff.Instance.shadowMist)
				{
					hit = true;
					// detect object at right side
					target = raycast.collider.gameObject;
					_direction = Vector2.right;
					_distance = raycast.distance;
					FlipRight();
				}
				
				if (hit && (_distance > StopDistance))
				{
					if(!isAttack && !PlayerBuff.Instance.shadowMist)
					{
						_controller.SetHorizontalForce(_direction.x * Speed);
					}
					else if(_controller.State.IsGrounded)
					{
						_controller.SetForce(Vector2.zero);
					}
				}
				else
				{
					_controller.SetHorizontalForce(0);
				}
			}
			yield return new WaitForFixedUpdate();
		}
	}

	// for ghost
	public IEnumerator FreeMovement()
	{
		// Moves the transform directly with MoveTowards instead of applying controller force, at
		// most Time.deltaTime times Speed per step, never overshooting. The empty branch is the
		// idle case, and noPushBack lets it keep closing in during takeAttack. No coroutine
		// started for FreeMove sets target, so it stays put until target is assigned.
		while(true)
		{
			if(disableMove || isAttack || (PlayerBuff.Instance.shadowMist && !takeAttack))
			{
				
			}
			// when enemy take attack and want move
			else if(!takeAttack || noPushBack)
			{
				if(target != null)
				{
					_distance = Vector2.Distance(transform.position, target.transform.position);
					if(_distance > StopDistance)
					{
						transform.position = Vector3.MoveTowards(transform.position, target.transform.position, Time.deltaTime*Speed);
					}
				}
			}
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Short ray of attackDistance only in the facing direction, so a player behind the enemy can't
	/// trigger an attack; shadowMist is checked by CheckAttack instead.
	/// </summary>
	private bool CheckDirectionAttack()
	{
		if(CharacterFacingRight)
		{
			Vector2 raycastOrigin = new Vector2(transform.position.x, transform.position.y + transform.localScale.y / 2);
			RaycastHit2D raycast = CorgiTools.CorgiRayCast(raycastOrigin, Vector2.right, attackDistance, (1 << LayerMask.NameToLayer("Player")),true, Color.gray);
			if (raycast)
			{
				return true;
			}
		}

		if(!CharacterFacingRight)
		{
			Vector2 raycastOrigin = new Vector2(transform.position.x, transform.position.y + transform.localScale.y / 2);
			RaycastHit2D raycast = CorgiTools.CorgiRayCast(raycastOrigin, -Vector2.right, attackDistance, (1 << LayerMask.NameToLayer("Player")),true, Color.gray);
			if (raycast)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// On success isAttack goes true, which halts walking and drives the Attack animator bool; only
	/// TurnOffAttack clears it. Another attack waits delayAttack seconds, e.g. 2, through
	/// IsDelayAttack. _distance here is centre to centre.
	/// </summary>
	public IEnumerator CheckAttack()
	{
		while(true)
		{
			// attack when player is within attackDistance
			if(target != null && !stat.freeze && !stat.stun && !stat.hex && !takeAttack && !PlayerBuff.Instance.shadowMist)
			{
				_distance = Vector2.Distance(transform.position, target.transform.position);
				// check ignore ray attack for boss
				if(ignoreRayAttack)
				{
					if(_distance <= attackDistance && !IsDelayAttack)
					{
						isAttack = true;
						IsDelayAttack = true;
						StartCoroutine(CountDelayAttack(delayAttack));
					}
				}
				else
				{
					if(CheckDirectionAttack() && (_distance <= attackDistance) && !IsDelayAttack)
					{
						isAttack = true;
						IsDelayAttack = true;
						StartCoroutine(CountDelayAttack(delayAttack));
					}
				}
			}
			yield return new WaitForFixedUpdate();
		}
	}

	public IEnumerator CheckSwitchDirection()
	{
		while(true)
		{
			if(target != null)
			{
				if(transform.position.x < target.transform.position.x)
				{
					FlipRight();
				}
				else
				{
					FlipLeft();
				}
			}
			yield return new WaitForFixedUpdate();
		}
	}

	private IEnumerator CountDelayAttack(float timer)
	{
		// Decrements by Time.deltaTime once per fixed step until the timer reaches zero or below.
		while(timer > 0)
		{
			timer -= Time.deltaTime;
			yield return new WaitForFixedUpdate();
		}
		IsDelayAttack = false;
		StopCoroutine("CountDelayAttack");
	}

	//Attack Function
	public void Attack()
	{
		// Setup goes to whichever component is found first: GroupMagicBullet on the spawned root,
		// then MagicBullet on the root, then MagicBullet on a child. If none is found the object
		// is spawned unconfigured.
		bullet = (GameObject)Instantiate(effectAttack, spawnAttackEffect.transform.position, Quaternion.identity);
		if(bullet.gameObject.GetComponent<GroupMagicBullet>() != null)
		{
			bullet.gameObject.GetComponent<GroupMagicBullet>().ownAttack = gameObject;
			bullet.gameObject.GetComponent<GroupMagicBullet>().isRight = CharacterFacingRight;
			bullet.gameObject.GetComponent<GroupMagicBullet>().magicType = stat.attackMagicType;
			// Buff data is copied only when a buff name is set.
			if(stat.atkAddBuff != string.Empty)
			{
				bullet.gameObject.GetComponent<GroupMagicBullet>().buffName = stat.atkAddBuff;
				bullet.gameObject.GetComponent<GroupMagicBullet>().buffDuration = stat.duration;
				bullet.gameObject.GetComponent<GroupMagicBullet>().percent = (int)stat.percent;
			}
			// Attack stat times multipleAttack times a random 0.8 to 1.2, floored: at 50 with
			// multiplier 1.5 gives 75, scaled to between 60 and 90.
			bullet.gameObject.GetComponent<GroupMagicBullet>().Damage = Mathf.FloorToInt(stat.status.at * multipleAttack * Random.Range(0.8f, 1.2f));
		}
		else if(bullet.gameObject.GetComponent<MagicBullet>() != null)
		{
			bullet.gameObject.GetComponent<MagicBullet>().ownAttack = gameObject;
			bullet.gameObject.GetComponent<MagicBullet>().isRight = CharacterFacingRight;
			bullet.gameObject.GetComponent<MagicBullet>().magicType = stat.attackMagicType;
			if(stat.atkAddBuff != string.Empty)
			{
				bullet.gameObject.GetComponent<MagicBullet>().buffName = stat.atkAddBuff;
				bullet.gameObject.GetComponent<MagicBullet>().buffDuration = stat.duration;
				bullet.gameObject.GetComponent<MagicBullet>().percent = (int)stat.percent;
			}
			bullet.gameObject.GetComponent<MagicBullet>().Damage = Mathf.FloorToInt(stat.status.at * multipleAttack * Random.Range(0.8f, 1.2f));
			// targetLock is set only on the MagicBullet variants.
			bullet.gameObject.GetComponent<MagicBullet>().targetLock = target;
			if(isGolem)
			{
				// Golem throw force comes from the last written _distance through
				// ConvertDistanceToForce.
				bullet.gameObject.GetComponent<MagicBullet>().rforceY = ConvertDistanceToForce(_distance);
			}
		}
		else if(bullet.gameObject.GetComponentInChildren<MagicBullet>() != null)
		{
			bullet.gameObject.GetComponentInChildren<MagicBullet>().isRight = CharacterFacingRight;
			bullet.gameObject.GetComponentInChildren<MagicBullet>().magicType = stat.attackMagicType;
			bullet.gameObject.GetComponentInChildren<MagicBullet>().ownAttack = gameObject;
			if(stat.atkAddBuff != string.Empty)
			{
				bullet.gameObject.GetComponentInChildren<MagicBullet>().buffName = stat.atkAddBuff;
				bullet.gameObject.GetComponentInChildren<MagicBullet>().buffDuration = stat.duration;
				bullet.gameObject.GetComponentInChildren<MagicBullet>().percent = (int)stat.percent;
			}
			bullet.gameObject.GetComponentInChildren<MagicBullet>().Damage = Mathf.FloorToInt(stat.status.at * multipleAttack * Random.Range(0.8f, 1.2f));
			bullet.gameObject.GetComponentInChildren<MagicBullet>().targetLock = target;
		}
	}

	/// <summary>
	/// Ends the attack state set by CheckAttack; until called, isAttack stays true and the movement
	/// coroutines keep the enemy still.
	/// </summary>
	public void TurnOffAttack()
	{
		isAttack = false;
	}

	public void CountTurnOff(float time)
	{
		// Invoke finds the method by its name string, so renaming TurnOfTakeAttack breaks this
		// call; StopAllCoroutines in DisableUpdate doesn't cancel it.
		Invoke("TurnOfTakeAttack", time);
	}

	/// <summary>
	/// Ends the hit reaction; disableMove stays set while isAbnormal records a stun, freeze or hex.
	/// </summary>
	private void TurnOfTakeAttack()
	{
		takeAttack = false;
		if(!isAbnormal)
		{
			disableMove = false;
		}
		_controller.SetHorizontalForce(0); // don't move
	}

	public void CountTurnDefDist(float time)
	{
		// Same name-string Invoke as CountTurnOff, here tied to TurnDefDist.
		Invoke("TurnDefDist", time);
	}

	/// <summary>
	/// Restores the StopDistance captured in Start after a temporary change.
	/// </summary>
	private void TurnDefDist()
	{
		StopDistance = defStopDist;
	}

	public void DisableMoveEnemy()
	{
		// Changes only the nature field; running coroutines keep going until the next
		// StartBehaviorCoroutine reads it.
		enemyNatural = EnemyNatural.DontMove;
	}

	// for Golem (rforceY = 300, 500, 800, 1100)
	public float ConvertDistanceToForce(float _dis)
	{
		// Bands: 6 to 10 gives 1100, 4 up to 6 gives 800, 1 up to 3 gives 500, and everything else
		// gives 300, including 3 up to 4, below 1 and above 10; e.g. 3.5 returns 300.
		if(_dis <= 10 && _dis >= 6)
		{
			return 1100;
		}
		else if(_dis < 6 && _dis >= 4)
		{
			return 800;
		}
		else if(_dis < 3 && _dis >= 1)
		{
			return 500;
		}
		else
		{
			return 300;
		}
	}
}
