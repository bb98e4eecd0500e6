/*
 * Runs a boss as a chain of actions that StartAction picks from ActionList.Thinkking: chase, jump
 * attack, summon, stun or rest. Chase, summon, stun and rest each lead back to StartAction. A jump
 * attack has two halves. JumpAttack raises isJump and starts a loop that mirrors isJump and
 * jumpState into the animator. The leap itself runs only when ReadyJump is called, and it ends in
 * ResetJumpState, which picks the next action. DisableCode stops everything, and EnableCode
 * resumes once.
 */
using UnityEngine;

using System.Collections;

public class KingSlimeAction : MonoBehaviour
{
	ActionList actionList;
	AIMovement aiMovement;

	[Header("Chase Setting")]
	[Space(10)]
	public float chaseTime;

	[Header("JumpAttack Setting")]
	[Space(10)]
	public bool isJump;
	/// <summary>
	/// 0 is idle, 1 is rising, 2 is falling after the peak, and 3 is landed. UpdateAnimationJump
	/// copies the value to the animator every physics step.
	/// </summary>
	public int jumpState;
	public GameObject attackEffect;
	public Transform spawnAttackPoint;
	/// <summary>
	/// These hold the current and the highest y during a leap and are used to find the peak.
	/// </summary>
	float _updateY;
	float _yMax;

	[Space(10)]
	[Header("Summon")]
	public GameObject magicCircle;
	public Transform spawnPoint1;
	public Transform spawnPoint2;
	public GameObject enemySpawn;

	IEnumerator _CdetectPlayer;
	IEnumerator _CmoveToPlayer;
	IEnumerator _CUpdateNormalAnim;
	IEnumerator _CSwitchDirec;

	void Awake()
	{
		actionList = GetComponent<ActionList>();
		aiMovement = GetComponent<AIMovement>();
		_CUpdateNormalAnim = aiMovement.UpdateAnimator();
		_CdetectPlayer = aiMovement.DetectPlayer();
		_CmoveToPlayer = aiMovement.MoveToPlayer();
		_CSwitchDirec = aiMovement.CheckSwitchDirection();
	}

	void Start()
	{
		StartCoroutine(_CUpdateNormalAnim);
		StartCoroutine(WaitingFight());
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
		if(!aiMovement._animator.enabled) { return; }
		actionList.Thinkking(); //Calulalte action

		if (actionList.actionState == "Chase")
		{
			Chase();
			
		} else if (actionList.actionState == "JumpAttack") {
			StartCoroutine(JumpAttack());
			
		} else if (actionList.actionState == "Stun") {
			StartCoroutine(Stun());

		} else if (actionList.actionState == "Summon") {
			StartCoroutine(Summon());
		} else if (actionList.actionState == "Rest") {
			StartCoroutine(Rest());
		}
	}

	IEnumerator JumpAttack()
	{
		yield return new WaitForSeconds(1f);
		isJump = true;
		// The loop never ends by itself, so the copy an earlier jump attack started is stopped
		// before a new one starts; StopAllCoroutines in DisableCode ends it too.
		StopCoroutine("UpdateAnimationJump");
		StartCoroutine("UpdateAnimationJump");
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
		// After chaseTime seconds TurnOffChase stops detection and movement, zeroes the forces and
		// picks the next action.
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

	IEnumerator UpdateAnimationJump()
	{
		while(true)
		{
			aiMovement._animator.SetBool("IsJump", isJump);
			aiMovement._animator.SetInteger("JumpState", jumpState);
			yield return new WaitForFixedUpdate();
		}
	}

	public void ReadyJump()
	{
		StartCoroutine(JumpUp());
	}

	IEnumerator JumpUp()
	{		
		//Check Face Player
		StartCoroutine(_CSwitchDirec);
		yield return new WaitForSeconds(0.2f);
		StopCoroutine(_CSwitchDirec);

		//JumpUp
		jumpState = 1;
		float jumpHigh = Random.Range(3f, 5f);
		// A launch speed of sqrt(2·h·|g|) peaks at height h under constant gravity. With h = 4 and
		// a gravity of -25 it is sqrt(200), about 14.1.
		aiMovement._controller.SetVerticalForce(Mathf.Sqrt(2f * jumpHigh * Mathf.Abs(aiMovement._controller.Parameters.Gravity)));
		float forwardPower = Random.Range(2f, 4f);
		aiMovement._controller.SetHorizontalForce(aiMovement.CharacterFacingRight ? forwardPower : -forwardPower);
		bool isAir = true;
		yield return new WaitForSeconds(0.1f);
		// The direction is set after a 0.1 s delay and then reapplied every physics step, so the
		// forward speed holds through the arc.
		if(aiMovement.CharacterFacingRight)
		{
			aiMovement._direction = Vector2.right;
		}else{
			aiMovement._direction = -Vector2.right;
		}

		while(isAir)
		{
			aiMovement._controller.SetHorizontalForce(aiMovement._direction.x * forwardPower);
			_updateY = transform.position.y;
			// Tracks the highest y, and the first step below it marks the peak. Heights of 1.0,
			// 3.5, 4.2 and 4.1 set jumpState to 2 at 4.1.
			if(_updateY > _yMax)
			{
				_yMax = _updateY;
			}
			if(_updateY < _yMax)
			{
				_yMax = 0f;
				jumpState = 2;
			}
			if(aiMovement._controller.State.IsGrounded)
			{
				isAir = false;
			}
			yield return new WaitForFixedUpdate();
		}

		//IsGround
		GetComponent<GiveDamageToPlayer>().enabled = false;
		jumpState = 3;
		aiMovement.effectAttack = attackEffect;
		aiMovement.spawnAttackEffect = spawnAttackPoint;

		//Spawn Shake
		Vector3 ShakeParameters = new Vector3(1.5f, 0.5f, 1f);
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().Shake(ShakeParameters);
		aiMovement.Attack();
		aiMovement._controller.SetHorizontalForce(0f);
		yield return new WaitForSeconds(1f);
		ResetJumpState();
	}

	public void ResetJumpState()
	{
		jumpState = 0;
		isJump = false;
		GetComponent<GiveDamageToPlayer>().enabled = true;
		StartAction();
	}

	/// <summary>
	/// Two enemies appear 1.5 s after the magic circle, and the next action starts 1 s after that.
	/// </summary>
	IEnumerator Summon()
	{
		Instantiate(magicCircle, transform.position, Quaternion.identity);
		yield return new WaitForSeconds(1.5f);
		Instantiate(enemySpawn, spawnPoint1.position, Quaternion.identity);
		Instantiate(enemySpawn, spawnPoint2.position, Quaternion.identity);
		yield return new WaitForSeconds(1f);
		StartAction();
	}

	bool canEnable;

	public void EnableCode()
	{
		if(!canEnable) { return; }
		aiMovement._animator.SetBool("IsJump", false);
		aiMovement._animator.SetInteger("JumpState", 0);
		// ResetJumpState also starts the next action.
		ResetJumpState();
		canEnable = false;
	}

	public void DisableCode()
	{
		// The animator flags are cleared here because the stopped loop no longer writes them. If a
		// leap is cut off after landing, contact damage stays off until EnableCode runs
		// ResetJumpState.
		aiMovement._animator.SetBool("IsJump", false);
		aiMovement._animator.SetInteger("JumpState", 0);
		StopAllCoroutines();
		CancelInvoke();
		canEnable = true;
	}
}
