/*
 * Drives a boss through chase, jump, fireball, meteor, stun and rest, chosen in StartAction from
 * ActionList.Thinkking. Each action leads back to StartAction, and the jump does so through
 * ResetJumpState. The attacks share one pattern: turn to the player, stop the default animator
 * coroutine, load a Burn buff onto EnemyStatus and a projectile onto AIMovement, and play an
 * animator flag. Afterward they clear the buff and rebuild the animator coroutine. The jump turns
 * away from limitL or limitR when one is close, and it lands with a strike. DisableCode and
 * EnableCode work as a pair through canEnable.
 */
using UnityEngine;

using System.Collections;

public class LavalonAction : MonoBehaviour
{
	ActionList actionList;
	AIMovement aiMovement;
	EnemyStatus enemyStat;

	IEnumerator _CdetectPlayer;
	IEnumerator _CmoveToPlayer;
	/// <summary>
	/// The animator enumerator is rebuilt from aiMovement.UpdateAnimator() each time it restarts,
	/// while the other three are made once in Awake and reused.
	/// </summary>
	IEnumerator _CUpdateNormalAnim;
	IEnumerator _CSwitchDirec;

	/* Action */
	[Header("Chase Setting")]
	[Space(10)]
	public float chaseTime;

	[Space(10)]
	[Header("JumpAttack Setting")]	
	public GameObject attackEffect;
	public Transform spawnAttackPoint;
	public Transform limitL;
	public Transform limitR;
	public float jumpMultiple;
	float _updateY;
	float _yMax;
	/// <summary>
	/// Distance at takeoff to the bound the boss is facing.
	/// </summary>
	float disLimit;

	[Space(10)]
	[Header("FireBall")]
	public GameObject fireballEffect;
	public Transform spawnFireballPoint;
	public float fireballMultiple;

	[Space(10)]
	[Header("Meteor Storm")]
	public GameObject magicCircle;
	public GameObject meteorEffect;
	public Transform spawnMeteorPoint;
	public float meteorMultiple;

	void Awake()
	{
		actionList = GetComponent<ActionList>();
		aiMovement = GetComponent<AIMovement>();
		enemyStat = GetComponent<EnemyStatus>();
		_CUpdateNormalAnim = aiMovement.UpdateAnimator();
		_CSwitchDirec = aiMovement.CheckSwitchDirection();
		_CdetectPlayer = aiMovement.DetectPlayer();
		_CmoveToPlayer = aiMovement.MoveToPlayer();
	}

	void Start()
	{
		StartCoroutine(WaitingFight());
		aiMovement.target = GameObject.FindGameObjectWithTag("Player");
		StartCoroutine(_CUpdateNormalAnim);
	}

	IEnumerator WaitingFight()
	{
		while(ManageBossQuest.Instance.prepareFight)
		{
			yield return new WaitForFixedUpdate();
		}

		StartAction();
	}

	public void StartAction()
	{
		// Every action ends here, so a disabled animator halts the chain until StartAction is
		// called again with the animator enabled.
		if(!aiMovement._animator.enabled) { return; }
		actionList.Thinkking(); //Calulalte action

		if (actionList.actionState == "Chase")
		{
			Chase();
			
		} else if (actionList.actionState == "Jump") {
			StartCoroutine(JumpUp());

		} else if (actionList.actionState == "FireBall") {
			StartCoroutine(AttackFireBall());

		} else if (actionList.actionState == "Meteor") {
			StartCoroutine(Meteor());

		} else if (actionList.actionState == "Stun") {
			StartCoroutine(Stun());

		} else if (actionList.actionState == "Rest") {
			StartCoroutine(Rest());
		}
	}

	IEnumerator Stun()
	{
		yield return new WaitForSeconds(actionList.stunTime);
		StartAction();
	}

	IEnumerator Rest() {
		yield return new WaitForSeconds(actionList.restTime);
		//Check Status Tired
		actionList.curStamina = actionList.maxStamina;
		StartAction();
	}

	//Chase Player

	void Chase()
	{
		StartCoroutine(_CdetectPlayer);
		StartCoroutine(_CmoveToPlayer);
		// After chaseTime seconds TurnOffChase stops detection and movement and picks the next
		// action.
		Invoke("TurnOffChase", chaseTime);
	}

	void TurnOffChase()
	{
		StopCoroutine(_CdetectPlayer);
		StopCoroutine(_CmoveToPlayer);
		//Reset Slow Down
		aiMovement._controller.SetForce(Vector2.zero);
		aiMovement._controller.SetHorizontalForce(0f);
		//Reset Action
		StartAction();
	}

	IEnumerator JumpUp()
	{
		//Check Face Player
		StartCoroutine(_CSwitchDirec);
		yield return new WaitForSeconds(0.1f);
		StopCoroutine(_CSwitchDirec);
		// Turns away from a nearby bound before leaping. Facing left 3 units from limitL flips the
		// boss right, while at 5 units it keeps facing left.
		if(!aiMovement.CharacterFacingRight)
		{
			disLimit = Vector2.Distance(transform.position, limitL.transform.position);
			if(disLimit <= 4.5f)
			{
				aiMovement.FlipRight();
			}
		}else{
			disLimit = Vector2.Distance(transform.position, limitR.transform.position);
			if(disLimit <= 4.5f)
			{
				aiMovement.FlipLeft();
			}
		}

		//Convert Animation Jump
		aiMovement._animator.SetBool("JumpUp", true);
		aiMovement._animator.SetBool("Grounded", false);
		StopCoroutine(_CUpdateNormalAnim);
		//JumpUp
		float jumpHigh = Random.Range(4f, 6f);
		// A launch speed of sqrt(2·h·|g|) reaches height h under constant gravity, where h is a
		// random 4 to 6. The forward speed is a random 2 to 4 in the facing direction.
		aiMovement._controller.SetVerticalForce(Mathf.Sqrt(2f * jumpHigh * Mathf.Abs(aiMovement._controller.Parameters.Gravity)));
		float forwardPower = Random.Range(2f, 4f);
		aiMovement._controller.SetHorizontalForce(aiMovement.CharacterFacingRight ? forwardPower : -forwardPower);
		bool isAir = true;
		yield return new WaitForSeconds(0.1f);
		if(aiMovement.CharacterFacingRight)
		{
			aiMovement._direction = Vector2.right;
		}else{
			aiMovement._direction = -Vector2.right;
		}
		// Contact damage stays off from takeoff until ResetJumpState or EnableCode turns it back
		// on.
		GetComponent<GiveDamageToPlayer>().enabled = false;

		while(isAir)
		{
			aiMovement._controller.SetHorizontalForce(aiMovement._direction.x * forwardPower);
			_updateY = transform.position.y;
			// Highest y so far. The first step below it clears JumpUp, and a boss rising 2.0, 4.8,
			// 5.1 and then 5.0 clears it at 5.0.
			if(_updateY > _yMax)
			{
				_yMax = _updateY;
			}
			if(_updateY < _yMax)
			{
				_yMax = 0f;
				//Set Land Animation
				aiMovement._animator.SetBool("JumpUp", false);
			}
			if(aiMovement._controller.State.IsGrounded)
			{
				isAir = false;
			}
			yield return new WaitForFixedUpdate();
		}
		//Transition animation attack
		aiMovement._animator.SetBool("Grounded", true);
		aiMovement._controller.SetHorizontalForce(0f);
		//Setting Value Attack
		enemyStat.atkAddBuff = "Burn";
		enemyStat.percent = 15f;
		enemyStat.duration = 5f;
		aiMovement.multipleAttack = jumpMultiple;
		aiMovement.effectAttack = attackEffect;
		aiMovement.spawnAttackEffect = spawnAttackPoint;
		//Spawn Shake
		Vector3 ShakeParameters = new Vector3(1.5f, 0.5f, 1f);
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().Shake(ShakeParameters);
		aiMovement.Attack();
		yield return new WaitForSeconds(1f);
		ResetJumpState();
	}

	public void ResetJumpState()
	{
		//Return state
		_CUpdateNormalAnim = aiMovement.UpdateAnimator();
		StartCoroutine(_CUpdateNormalAnim);
		//Return Value Attack
		enemyStat.atkAddBuff = string.Empty;
		enemyStat.percent = 0f;
		enemyStat.duration = 0f;
		aiMovement._animator.SetBool("JumpUp", false);
		aiMovement._animator.SetBool("Grounded", true);
		GetComponent<GiveDamageToPlayer>().enabled = true;
		StartAction();
	}

	/* FireBall */

	IEnumerator AttackFireBall()
	{
		//Check Face Player
		StartCoroutine(_CSwitchDirec);
		// The facing check turns the boss during this 0.2 s and is then stopped. The whole
		// fireball takes about 2.2 s, and its Burn uses percent 30 instead of the jump's 15.
		yield return new WaitForSeconds(0.2f);
		StopCoroutine(_CSwitchDirec);
		StopCoroutine(_CUpdateNormalAnim);
		//Setting damage
		enemyStat.atkAddBuff = "Burn";
		enemyStat.percent = 30f;
		enemyStat.duration = 5f;
		//Setting Projectile
		aiMovement.effectAttack = fireballEffect;
		aiMovement.spawnAttackEffect = spawnFireballPoint;
		aiMovement.multipleAttack = fireballMultiple;
		aiMovement._animator.SetBool("Attack", true);
		yield return new WaitForSeconds(2f);
		aiMovement._animator.SetBool("Attack", false);
		_CUpdateNormalAnim = aiMovement.UpdateAnimator();
		StartCoroutine(_CUpdateNormalAnim);
		enemyStat.atkAddBuff = string.Empty;
		enemyStat.percent = 0f;
		enemyStat.duration = 0f;
		StartAction();
	}

	/* Meteor Storm */

	IEnumerator Meteor()
	{
		//Check Face Player
		StartCoroutine(_CSwitchDirec);
		// After turning, the meteor spends 1.5 s casting under the magic circle and 3 s with
		// Attack2 and the meteor projectile, about 4.7 s in all.
		yield return new WaitForSeconds(0.2f);
		StopCoroutine(_CSwitchDirec);
		StopCoroutine(_CUpdateNormalAnim);
		aiMovement._animator.SetBool("Cast", true);
		Instantiate(magicCircle, transform.position, Quaternion.identity);
		yield return new WaitForSeconds(1.5f);

		//Spawn Shake
		Vector3 ShakeParameters = new Vector3(1.5f, 0.5f, 1f);
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().Shake(ShakeParameters);

		TextDamage.Instance.SpawnText("Magic", "Meteor Storm", new Vector3(transform.position.x, transform.position.y + 2.2f, transform.position.z));
		aiMovement._animator.SetBool("Cast", false);
		//Setting damage
		enemyStat.atkAddBuff = "Burn";
		enemyStat.percent = 30f;
		enemyStat.duration = 5f;
		//Setting Projectile
		aiMovement.effectAttack = meteorEffect;
		aiMovement.spawnAttackEffect = spawnMeteorPoint;
		aiMovement.multipleAttack = meteorMultiple;
		aiMovement._animator.SetBool("Attack2", true);
		yield return new WaitForSeconds(3f);
		aiMovement._animator.SetBool("Attack2", false);
		_CUpdateNormalAnim = aiMovement.UpdateAnimator();
		StartCoroutine(_CUpdateNormalAnim);
		enemyStat.atkAddBuff = string.Empty;
		enemyStat.percent = 0f;
		enemyStat.duration = 0f;
		StartAction();
	}

	bool canEnable;

	public void EnableCode()
	{
		if(!canEnable) { return; }
		// Clears every animator flag an interrupted action may have left set, because DisableCode
		// leaves them as they are.
		aiMovement._animator.SetBool("Cast", false);
		aiMovement._animator.SetBool("Attack", false);
		aiMovement._animator.SetBool("Attack2", false);
		aiMovement._animator.SetBool("JumpUp", false);
		aiMovement._animator.SetBool("Grounded", true);
		// An interrupted jump leaves contact damage off.
		GetComponent<GiveDamageToPlayer>().enabled = true;
		_CUpdateNormalAnim = aiMovement.UpdateAnimator();
		StartCoroutine(_CUpdateNormalAnim);
		StartAction();
		canEnable = false;
	}

	public void DisableCode()
	{
		// The buff fields are not cleared here, so a Burn set mid-attack stays on the boss until
		// the next attack resets it. The pending TurnOffChase is cancelled with the move.
		StopAllCoroutines();
		CancelInvoke();
		canEnable = true;
	}
}
