/*
 * Runs a boss as a loop of actions. StartAction asks ActionList.Thinkking for an actionState and
 * starts the matching routine, and every routine leads back to StartAction, so one action follows
 * another. The chase hands facing, movement, attack and the collider cycle to coroutines built
 * once in Awake, and a timed TurnOffChase ends it. Spells stop the default animator coroutine, set
 * Cast and MagicType, load the projectile fields on AIMovement, and then rebuild the animator
 * coroutine. DisableCode and EnableCode work as a pair through canEnable.
 */
using UnityEngine;

using System.Collections;

public class HKnightAction : MonoBehaviour
{
	ActionList actionList;
	AIMovement aiMovement;
	EnemyStatus enemyStat;

	[Header("Chase Setting")]
	[Space(10)]
	public float chaseTime;
	/// <summary>
	/// These are built once in Awake and reused by every chase, so each keeps its iterator state
	/// from one start to the next. Only the animator enumerator is rebuilt before it is restarted.
	/// </summary>
	IEnumerator _couCheckSwitchDirect;
	IEnumerator _couFreeMove;
	IEnumerator _couAttack;
	IEnumerator _couUpdateNormalAnim;

	/* Normal Attack */
	public GameObject effectNAttack;
	public Transform nAttackTrans;
	public float mNAttack;

	[Space(10)]
	[Header("RapidRay Setting")]
	public GameObject magicCircle;
	public Transform rapidTrans;
	public GameObject effectRapid;
	public float rmultipleDamage;

	[Space(10)]
	[Header("Heal Setting")]
	public Transform healTrans;
	public GameObject effectHeal;
	public float healDamage;

	[Space(10)]
	[Header("HolyBomb Setting")]
	public Transform chargeTrans;
	public GameObject effectCharge;
	public Transform holyTrans;
	public GameObject effectHoly;
	public float hmultipleDamage;
	/// <summary>
	/// Holds only the latest effect from SpawnCharge, and DestroyCharge and DisableCode destroy
	/// that one.
	/// </summary>
	GameObject saveCharge;

	//Trigger Attack
	[Header("Refresh Collider Setting")]
	[Space(10)]
	public float timerReset;
	public IEnumerator _couResetCol;
	public BoxCollider2D mainCol;
	/// <summary>
	/// The full collider size is read in Start, before any chase can begin the halving cycle, and
	/// TurnOffChase and EnableCode write it back.
	/// </summary>
	public Vector2 saveSize;

	void Awake()
	{
		actionList = GetComponent<ActionList>();
		aiMovement = GetComponent<AIMovement>();
		aiMovement.target = GameObject.FindGameObjectWithTag("Player");
		enemyStat = GetComponent<EnemyStatus>();
		_couUpdateNormalAnim = aiMovement.UpdateAnimator();
		_couCheckSwitchDirect = aiMovement.CheckSwitchDirection();
		_couAttack = aiMovement.CheckAttack();
		_couFreeMove = aiMovement.FreeMovement();

		_couResetCol = ResetCollider();
	}

	void Start()
	{
		StartCoroutine(_couUpdateNormalAnim);
		StartCoroutine(WaitingFight());
		saveSize = mainCol.size;
	}

	/// <summary>
	/// Loops forever, halving the collider for timerReset seconds and then restoring saveSize. With
	/// a 2x2 box it goes 1x1, back to 2x2, and so on. TurnOffChase and DisableCode stop it, and
	/// TurnOffChase and EnableCode restore the size.
	/// </summary>
	IEnumerator ResetCollider()
	{
		while(true)
		{
			//Fix Bug Trigger
			mainCol.size = new Vector2(mainCol.size.x / 2, mainCol.size.y / 2);
			yield return new WaitForSeconds(timerReset);
			mainCol.size = saveSize;
			yield return new WaitForSeconds(timerReset);
		}
	}

	IEnumerator WaitingFight()
	{
		// Polls every physics step while the boss quest is still preparing, and starts the first
		// action once it is not.
		while(ManageBossQuest.Instance.prepareFight)
		{
			yield return new WaitForFixedUpdate();
		}

		StartAction();
	}

	public void StartAction()
	{
		// Every action ends here, so with the animator disabled the chain halts and nothing
		// resumes until StartAction runs again with the animator enabled, as from EnableCode.
		if(!aiMovement._animator.enabled) { return; }
		actionList.Thinkking(); //Calulalte action

		// A state that matches none of these branches starts nothing, so no later StartAction
		// follows.
		if (actionList.actionState == "Chase")
		{
			Chase();
		} else if (actionList.actionState == "RapidRay") {
			StartCoroutine(RapidRay());
		} else if (actionList.actionState == "Heal") {
			StartCoroutine(Heal());
		} else if (actionList.actionState == "HolyBomb") {
			StartCoroutine(HolyBomb());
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
		//Reset Projectile
		SetNormalAttack();
		aiMovement.target = GameObject.FindGameObjectWithTag("Player");
		StartCoroutine(_couCheckSwitchDirect);
		StartCoroutine(_couFreeMove);
		StartCoroutine(_couAttack);
		StartCoroutine(_couResetCol);
		// After chaseTime seconds TurnOffChase stops the four coroutines started above and picks
		// the next action. DisableCode cancels this pending call.
		Invoke("TurnOffChase", chaseTime);
	}

	void TurnOffChase()
	{
		StopCoroutine(_couCheckSwitchDirect);
		StopCoroutine(_couFreeMove);
		StopCoroutine(_couAttack);
		//Reset Size Collider
		StopCoroutine(_couResetCol);
		mainCol.size = saveSize;
		//Reset Slow Down
		aiMovement._controller.SetForce(Vector2.zero);
		aiMovement._controller.SetHorizontalForce(0f);
		//Reset Action
		StartAction();
	}

	/// <summary>
	/// Puts the normal-attack effect, spawn point and multiplier back on AIMovement, replacing
	/// whatever RapidRay or HolyBomb last loaded.
	/// </summary>
	void SetNormalAttack()
	{
		aiMovement.effectAttack = effectNAttack;
		aiMovement.spawnAttackEffect = nAttackTrans;
		aiMovement.multipleAttack = mNAttack;
	}

	/// <summary>
	/// Takes about 4.7 seconds: 0.2 to face the player, 1.5 of casting, and 3 with MagicType 1 and
	/// the rapid-ray projectile loaded. Then the animator coroutine is rebuilt and the next action
	/// is chosen.
	/// </summary>
	IEnumerator RapidRay()
	{
		//Speical Attack
		StartCoroutine(_couCheckSwitchDirect);
		yield return new WaitForSeconds(0.2f);
		// Stopped so the default animator updates cannot override the cast and MagicType
		// parameters while the spell plays; the facing check ends with the turn.
		StopCoroutine(_couUpdateNormalAnim);
		StopCoroutine(_couCheckSwitchDirect);
		aiMovement._animator.SetBool("Cast", true);
		Instantiate(magicCircle, transform.position, Quaternion.identity);
		yield return new WaitForSeconds(1.5f);
		TextDamage.Instance.SpawnText("Magic", "Rapid Light Ray", new Vector3(transform.position.x, transform.position.y + 2.2f, transform.position.z));
		aiMovement._animator.SetBool("Cast", false);
		//Setting Projectile
		aiMovement.effectAttack = effectRapid;
		aiMovement.spawnAttackEffect = rapidTrans;
		aiMovement.multipleAttack = rmultipleDamage;
		aiMovement._animator.SetInteger("MagicType", 1);
		yield return new WaitForSeconds(3f);
		aiMovement._animator.SetInteger("MagicType", 0);
		// A fresh enumerator restarts the default animator updates from the beginning, and Heal
		// and HolyBomb end with the same step.
		_couUpdateNormalAnim = aiMovement.UpdateAnimator();
		StartCoroutine(_couUpdateNormalAnim);
		StartAction();
	}

	/// <summary>
	/// Takes 3.5 seconds: 1.5 casting, 0.5 before the heal lands, and 1.5 before the animator
	/// coroutine is rebuilt. Unlike the attacks, it does not turn toward the player first.
	/// </summary>
	IEnumerator Heal()
	{
		StopCoroutine(_couUpdateNormalAnim);
		//Speical Attack
		aiMovement._animator.SetBool("Cast", true);
		Instantiate(magicCircle, transform.position, Quaternion.identity);
		yield return new WaitForSeconds(1.5f);
		TextDamage.Instance.SpawnText("Magic", "Heal", new Vector3(transform.position.x, transform.position.y + 2.2f, transform.position.z));
		aiMovement._animator.SetBool("Cast", false);
		aiMovement._animator.SetInteger("MagicType", 3);
		yield return new WaitForSeconds(0.5f);
		Instantiate(effectHeal, healTrans.transform.position, Quaternion.identity);
		TextDamage.Instance.SpawnText("Heal", healDamage.ToString(), new Vector3(transform.position.x, transform.position.y + 2.2f, transform.position.z));
		// The cast drops any fraction, so 12.7 adds 12. The result is capped at hpMax, so 90 hp
		// plus 25 with a maximum of 100 ends at 100, and the boss bar then shows the new
		// percentage.
		enemyStat.status.hp += (int)healDamage;
		if(enemyStat.status.hp > enemyStat.hpMax)
		{
			enemyStat.status.hp = enemyStat.hpMax;
		}
		BossHPBar.Instance.SetHpCurrent(enemyStat.GetPercentHP());
		yield return new WaitForSeconds(1.5f);
		aiMovement._animator.SetInteger("MagicType", 0);
		_couUpdateNormalAnim = aiMovement.UpdateAnimator();
		StartCoroutine(_couUpdateNormalAnim);
		StartAction();
	}

	/// <summary>
	/// Same shape as RapidRay, with MagicType 2 and the holy-bomb projectile, but it holds that
	/// state for 5 seconds, about 6.7 in all.
	/// </summary>
	IEnumerator HolyBomb()
	{
		//Check Face Player
		StartCoroutine(_couCheckSwitchDirect);
		yield return new WaitForSeconds(0.2f);
		StopCoroutine(_couUpdateNormalAnim);
		StopCoroutine(_couCheckSwitchDirect);
		//Speical Attack
		aiMovement._animator.SetBool("Cast", true);
		Instantiate(magicCircle, transform.position, Quaternion.identity);
		yield return new WaitForSeconds(1.5f);
		TextDamage.Instance.SpawnText("Magic", "Holy Bomb", new Vector3(transform.position.x, transform.position.y + 2.2f, transform.position.z));
		aiMovement._animator.SetBool("Cast", false);
		aiMovement._animator.SetInteger("MagicType", 2);
		//Setting Projectile
		aiMovement.effectAttack = effectHoly;
		aiMovement.spawnAttackEffect = holyTrans;
		aiMovement.multipleAttack = hmultipleDamage;

		yield return new WaitForSeconds(5f);
		aiMovement._animator.SetInteger("MagicType", 0);
		_couUpdateNormalAnim = aiMovement.UpdateAnimator();
		StartCoroutine(_couUpdateNormalAnim);
		StartAction();
	}

	public void SpawnCharge()
	{
		// Each call replaces saveCharge, so an earlier instance that is still alive can no longer
		// be reached by DestroyCharge.
		saveCharge = Instantiate(effectCharge, chargeTrans.transform.position, Quaternion.identity) as GameObject;
	}

	public void DestroyCharge()
	{
		Destroy(saveCharge);
	}

	/// <summary>
	/// DisableCode sets it and EnableCode clears it, so EnableCode acts only once after each
	/// disable.
	/// </summary>
	bool canEnable;

	public void EnableCode()
	{
		if(!canEnable) { return; }
		// Clears the Cast and MagicType left by an interrupted spell before restarting the
		// animator coroutine and the action chain.
		aiMovement._animator.SetBool("Cast", false);
		aiMovement._animator.SetInteger("MagicType", 0);
		// A chase stopped mid-cycle can leave the collider at half size.
		mainCol.size = saveSize;
		_couUpdateNormalAnim = aiMovement.UpdateAnimator();
		StartCoroutine(_couUpdateNormalAnim);
		StartAction();
		canEnable = false;
	}

	public void DisableCode()
	{
		// This also stops any pending timers, and the pending TurnOffChase, which is not a
		// coroutine, is cancelled with them.
		StopAllCoroutines();
		CancelInvoke();
		// A charge effect that is still alive is destroyed along with the stopped routines.
		if(saveCharge != null)
		{
			Destroy(saveCharge);
		}
		canEnable = true;
	}
}
