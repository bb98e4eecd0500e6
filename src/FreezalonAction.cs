/*
 * Runs a second boss's move loop on AIMovement: after the quest's preparation phase, StartAction
 * takes ActionList's choice and starts a chase, a hurricane, a jump attack, a roar, a stun or a
 * rest. Most moves call StartAction when done; the hurricane move does not, and the loop resumes
 * only through DestroyHurricane. Moves share AIMovement's attack fields and EnemyStatus's buff
 * fields, and the animator updater is stopped during special animations and rebuilt afterwards.
 * DisableCode and EnableCode pause and resume everything, including a held hurricane and contact
 * damage.
 */
using UnityEngine;
using System.Collections;

public class FreezalonAction : MonoBehaviour {
	
	ActionList actionList;
	AIMovement aiMovement;
	EnemyStatus enemyStat;
	[SpaceAttribute(10)]
	[HeaderAttribute("Chase Setting")]
	public float chaseTime;

	IEnumerator _CdetectPlayer;
	IEnumerator _CmoveToPlayer;
	
	void Awake ()
	{
		actionList = GetComponent<ActionList>();
		aiMovement = GetComponent<AIMovement>();
		enemyStat = GetComponent<EnemyStatus>();

		_CUpdateNormalAnim = aiMovement.UpdateAnimator();
		_CSwitchDirec = aiMovement.CheckSwitchDirection();
		_CdetectPlayer = aiMovement.DetectPlayer();
		_CmoveToPlayer = aiMovement.MoveToPlayer();
		_couAttack = aiMovement.CheckAttack();
	}
	
	void Start ()
	{
		StartCoroutine(_CUpdateNormalAnim);
		aiMovement.target = GameObject.FindGameObjectWithTag("Player");
		StartCoroutine(WaitingFight());
	}
	
	IEnumerator WaitingFight ()
	{
		while (ManageBossQuest.Instance.prepareFight) 
		{
			yield return new WaitForFixedUpdate();
		}
		
		StartAction();
	}
	
	/// <summary>
	/// Returns without a move while the animator is disabled or when actionState matches none of
	/// the names below.
	/// </summary>
	public void StartAction ()
	{
		if (!aiMovement._animator.enabled) 
		{
			return;
		}
		actionList.Thinkking();
		if (actionList.actionState == "Chase") 
		{
			Chase();
		}
		else
		if (actionList.actionState == "Hurricane") 
		{
			StartCoroutine(AttackHurricane());
		}
		else
		if (actionList.actionState == "Jump") 
		{
			StartCoroutine(JumpUp());
		}
		else
		if (actionList.actionState == "Stun") 
		{
			StartCoroutine(Stun());
		}
		else
		if (actionList.actionState == "Roar") 
		{
			StartCoroutine(Roar());
		}
		else
		if (actionList.actionState == "Rest") 
		{
			StartCoroutine(Rest());
		}
	}
	
	IEnumerator Stun ()
	{
		yield return new WaitForSeconds(actionList.stunTime);
		StartAction();
	}
	
	IEnumerator Rest ()
	{
		yield return new WaitForSeconds(actionList.restTime);
		actionList.curStamina = actionList.maxStamina;
		StartAction();
	}
	
	/// <summary>
	/// Detection and movement run for chaseTime seconds; TurnOffChase stops them and zeroes the
	/// controller forces so no drift carries into the next move.
	/// </summary>
	void Chase ()
	{
		StartCoroutine(_CdetectPlayer);
		StartCoroutine(_CmoveToPlayer);
		Invoke("TurnOffChase",chaseTime);
	}
	
	void TurnOffChase ()
	{
		StopCoroutine(_CdetectPlayer);
		StopCoroutine(_CmoveToPlayer);
		aiMovement._controller.SetForce(Vector2.zero);
		aiMovement._controller.SetHorizontalForce(0f);
		
		StartAction();
	}

	[SpaceAttribute(10)]
	[HeaderAttribute("Freeze Hurricane")]
	public GameObject fHurricane;
	public Transform  fHurricanePoint;
	public float fHurricaneMultiple;
	GameObject saveHurricane;

	IEnumerator _CUpdateNormalAnim;
	IEnumerator _CSwitchDirec;
	IEnumerator _couAttack;
	/// <summary>
	/// After 0.5 s the object in aiMovement.bullet is parented to the boss so it moves with it. The
	/// coroutine ends without StartAction; DestroyHurricane removes that object, restarts the
	/// animator updater, clears the buff and picks the next move.
	/// </summary>
	IEnumerator AttackHurricane ()
	{
		StartCoroutine(_CSwitchDirec);
		yield return new WaitForSeconds(0.3f);
		StopCoroutine(_CSwitchDirec);
		StopCoroutine(_CUpdateNormalAnim);
		yield return new WaitForSeconds(0.1f);
		aiMovement.effectAttack = fHurricane;
		aiMovement.spawnAttackEffect = fHurricanePoint;
		aiMovement.multipleAttack = fHurricaneMultiple;
		aiMovement._animator.SetBool("AttackH",true);
		yield return new WaitForSeconds(0.5f);
		saveHurricane = aiMovement.bullet;
		saveHurricane.transform.parent = this.transform;
	}

	public void DestroyHurricane ()
	{
		if (saveHurricane != null) 
		{
			Destroy(saveHurricane);
		}
		aiMovement._animator.SetBool("AttackH",false);
		_CUpdateNormalAnim = aiMovement.UpdateAnimator();
		StartCoroutine(_CUpdateNormalAnim);
		enemyStat.atkAddBuff = string.Empty;
		enemyStat.percent = 0f;
		enemyStat.duration = 0f;
		StartAction();
	}

	[SpaceAttribute(10)]
	[HeaderAttribute("JumpAttack Setting")]
	public GameObject nAttackEffect;
	public Transform spawnNAttackPoint;
	public float nAttackMultiple;
	public GameObject attackEffect;
	public Transform spawnAttackPoint;
	public Transform limitL;
	public Transform limitR;
	public float jumpMultiple;
	float _updateY;
	float _yMax;
	float disLimit;
	IEnumerator JumpUp ()
	{		
		StartCoroutine(_CSwitchDirec);
		yield return new WaitForSeconds(0.1f);
		StopCoroutine(_CSwitchDirec);
		// ResetJumpState starts a fresh animator updater, so the running one stops here.
		StopCoroutine(_CUpdateNormalAnim);
		// Within 4.5 units of the limit point it faces, the boss turns around so the jump heads
		// away from that edge.
		if (!aiMovement.CharacterFacingRight) 
		{	
			disLimit = Vector2.Distance(transform.position,limitL.transform.position);
			if (disLimit <= 4.5f) 
			{
				aiMovement.FlipRight();
			}
		}
		else
		{
			disLimit = Vector2.Distance(transform.position,limitR.transform.position);
			if (disLimit <= 4.5f) 
			{
				aiMovement.FlipLeft();
			}
		}
		aiMovement._animator.SetBool("JumpUp",true);
		aiMovement._animator.SetBool("Grounded",false);
		float jumpHigh = Random.Range(3f,5f);
		// A launch speed of sqrt(2 h |g|) peaks at height h: jumpHigh 4 with gravity -20 gives
		// about 12.65.
		aiMovement._controller.SetVerticalForce(Mathf.Sqrt(2f * jumpHigh * Mathf.Abs(aiMovement._controller.Parameters.Gravity)));
		float forwardPower = Random.Range(2f,4f);
		aiMovement._controller.SetHorizontalForce(aiMovement.CharacterFacingRight ? forwardPower : -forwardPower);
		bool isAir =true;
		yield return new WaitForSeconds(0.1f);
		if (aiMovement.CharacterFacingRight) 
		{
			aiMovement._direction = Vector2.right;
		}
		else
		{
			aiMovement._direction = -Vector2.right;
		}
		// Contact damage stays off for the whole jump; ResetJumpState or EnableCode turns it back
		// on.
		GetComponent<GiveDamageToPlayer>().enabled =false;
		while (isAir) 
		{

			aiMovement._controller.SetHorizontalForce(aiMovement._direction.x * forwardPower);
			// _yMax follows the highest y seen; a step where y is below it marks the fall and arms
			// the falling attack.
			_updateY = transform.position.y;
			if (_updateY > _yMax) 
			{
				_yMax = _updateY;
			}
			if (_updateY < _yMax) 
			{
				_yMax = 0f;
				aiMovement._animator.SetBool("JumpUp",false);
				aiMovement.multipleAttack = nAttackMultiple;
				aiMovement.effectAttack = nAttackEffect;
				aiMovement.spawnAttackEffect = spawnNAttackPoint;
				enemyStat.attackAnimation = true;
				// This can be called on several frames while falling, so the running copy of the
				// enumerator is stopped first and only one coroutine advances it.
				StopCoroutine(_couAttack);
				StartCoroutine(_couAttack);
			}
			if (aiMovement._controller.State.IsGrounded) 
			{
				aiMovement._animator.SetBool("Attack",false);
				enemyStat.attackAnimation =false;
				StopCoroutine(_couAttack);
				isAir = false;
			}
			yield return new WaitForFixedUpdate();
		}
		// On landing the ground attack uses its own effect, point and multiple with a camera
		// shake, and after 1 s ResetJumpState hands control back.
		aiMovement._animator.SetBool("Grounded",true);
		aiMovement._controller.SetHorizontalForce(0f);
		aiMovement.multipleAttack = jumpMultiple;
		aiMovement.effectAttack = attackEffect;
		aiMovement.spawnAttackEffect = spawnAttackPoint;
		Vector3 ShakeParameters = new Vector3(1.5f,0.5f,1f);
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().Shake(ShakeParameters);
		aiMovement.Attack();
		yield return new WaitForSeconds(1f);
		ResetJumpState();
	}

	public void  ResetJumpState ()
	{
		_CUpdateNormalAnim = aiMovement.UpdateAnimator();
		StartCoroutine(_CUpdateNormalAnim);
		aiMovement._animator.SetBool("JumpUp",false);
		aiMovement._animator.SetBool("Grounded",true);
		GetComponent<GiveDamageToPlayer>().enabled =true;
		StartAction();
	}

	[SpaceAttribute(10)]
	[HeaderAttribute("Meteor Storm")]
	public GameObject magicCircle;
	public WendigoIceFall sIceFall;
	public GameObject roarEffect;
	public Transform spawnRoarPoint;
	public float roarMultiple;
	/// <summary>
	/// Casts for 1.5 s, sets Stun as the hit buff and plays Attack2; SpawnIceFall first runs 0.5 s
	/// after InvokeRepeating and then every 0.5 s until cancelled 3 s later, about six times.
	/// </summary>
	IEnumerator Roar ()
	{
		StartCoroutine(_CSwitchDirec);
		yield return new WaitForSeconds(0.2f);
		StopCoroutine(_CSwitchDirec);
		StopCoroutine(_CUpdateNormalAnim);
		aiMovement._animator.SetBool("Cast",true);
		Instantiate(magicCircle,transform.position,Quaternion.identity);
		yield return new WaitForSeconds(1.5f);
		TextDamage.Instance.SpawnText("Magic","Roar",new Vector3(transform.position.x,transform.position.y +2.2f,transform.position.z));
		aiMovement._animator.SetBool("Cast",false);
		enemyStat.atkAddBuff = "Stun";
		aiMovement.effectAttack = roarEffect;
		aiMovement.spawnAttackEffect = spawnRoarPoint;
		aiMovement.multipleAttack = roarMultiple;
		aiMovement._animator.SetBool("Attack2",true);
		yield return new WaitForSeconds(0.5f);
		InvokeRepeating("SpawnIceFall",0.5f,0.5f);
		yield return new WaitForSeconds(3f);
		CancelInvoke("SpawnIceFall");
		aiMovement._animator.SetBool("Attack2",false);
		_CUpdateNormalAnim = aiMovement.UpdateAnimator();
		StartCoroutine(_CUpdateNormalAnim);
		yield return new WaitForSeconds(1f);
		StartAction();
	}

	public void ResetAddBuff ()
	{
		enemyStat.atkAddBuff = "Freeze";
	}
	void SpawnIceFall ()
	{
		Vector3 ShakeParameters = new Vector3(0.7f,0.5f,0.3f);
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().Shake(ShakeParameters);
		// Random.Range with ints excludes the upper bound, so each call asks for 3, 4 or 5 ice
		// falls.
		sIceFall.SpawnIceFall(Random.Range(3,6));
	}
	
	/// <summary>
	/// Set by DisableCode, so EnableCode only acts once after a pause.
	/// </summary>
	bool canEnable;
	public void EnableCode ()
	{
		if (!canEnable) 
		{
			return;
		}
		StartAction();
		aiMovement._animator.SetBool("JumpUp",false);
		aiMovement._animator.SetBool("AttackH",false);
		aiMovement._animator.SetBool("Grounded",true);
		// An interrupted jump leaves contact damage off.
		GetComponent<GiveDamageToPlayer>().enabled =true;
		_CUpdateNormalAnim = aiMovement.UpdateAnimator();
		StartCoroutine(_CUpdateNormalAnim);
		canEnable =false;
	}
	
	public void DisableCode ()
	{
		// The pending TurnOffChase and Roar's falling ice stop with the move.
		StopAllCoroutines();
		CancelInvoke();
		// Clearing the peak keeps an interrupted jump from leaving a stale _yMax for the next
		// jump's fall check, and a hurricane held by an interrupted move is destroyed with it.
		_yMax =0f;
		if (saveHurricane != null) 
		{
			Destroy(saveHurricane);
		}
		canEnable =true;
	}
}
